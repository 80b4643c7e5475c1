/*
 * Module and table reference extended with a row number.
 */
namespace GARDEZO.Core.Common.Reference
{
    public interface IMtrReference : IMtReference
    {
        short Row { get; }
    }
}
