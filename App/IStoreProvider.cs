/*
 * Contract that supplies an IVariableStore instance on request.
 */
namespace App
{
    public interface IStoreProvider
    {
        IVariableStore GetVariableStore();
    }
}
