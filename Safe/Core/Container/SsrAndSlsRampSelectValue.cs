/*
 * None is 0, so a default value of this type selects no ramp.
 */
namespace Safe.Core.Container
{
    public enum SsrAndSlsRampSelectValue
    {
        None,
        Ramp1,
        Ramp2
    }
}
