/*
 * Header field indices numbered 0 to 5 in declaration order.
 */
namespace App
{
    public enum ModuleHeaderField : int
    {
        MDB = 0,
        Target = 1,
        VB = 2,
        TALSATORType = 3,
        TALSATORTypeA = 4,
        TALSATORCommentVersion = 5,
    }
}
