/*
 * Lists four logical operations, And through Nor, valued 0 to 3.
 */
namespace Safe.Core.Container
{
    public enum OutputLogicalOperation
    {
        And,
        Or,
        Nand,
        Nor
    }
}
