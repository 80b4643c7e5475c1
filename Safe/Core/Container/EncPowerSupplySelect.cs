/*
 * Lists five encoder power supply choices, valued 0 to 4 in order.
 */
namespace Safe.Core.Container
{
    public enum EncPowerSupplySelect
    {
        V0,
        V5,
        V12,
        V15,
        V24
    }
}
