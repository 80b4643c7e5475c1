/*
 * Contract for an entry that can be named and can accept an MbootNode.
 */
namespace App
{
    public interface IDataEntry
    {
        void Accept(MbootNode node);
        void SetName(string name);
    }
}
