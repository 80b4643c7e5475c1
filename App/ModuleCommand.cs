/*
 * Module command codes in four runs: 0x01 to 0x08, 0x1e to 0x20, 0x32 on its own, and 0x3c to
 * 0x42. Values between the runs have no name.
 */
namespace App
{
    public enum ModuleCommand : int
    {
        Start = 0x01,
        Stop = 0x02,
        Reset = 0x03,
        Read = 0x04,
        Write = 0x05,
        Verify = 0x06,
        Erase = 0x07,
        Query = 0x08,
        Ping = 0x1e,
        Sync = 0x1f,
        Wake = 0x20,
        Sleep = 0x32,
        Identify = 0x3c,
        Calibrate = 0x3d,
        Diagnose = 0x3e,
        Upgrade = 0x3f,
        Backup = 0x40,
        Restore = 0x41,
        Shutdown = 0x42,
    }
}
