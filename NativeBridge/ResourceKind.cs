/*
 * Resource categories numbered from one to six; zero is unnamed.
 */
namespace NativeBridge
{
    public enum ResourceKind
    {
        Script = 1,

        Style = 2,

        Image = 3,

        Font = 4,

        Data = 5,

        Template = 6,
    }
}
