/*
 * Control modes numbered consecutively from Off (0) to Service (6).
 */
namespace App
{
    public enum ControlMode : int
    {
        Off = 0,
        Local = 1,
        Remote = 2,
        Manual = 3,
        Auto = 4,
        Test = 5,
        Service = 6,
    }
}
