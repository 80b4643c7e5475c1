/*
 * Names three connection kinds as fixed strings: lowercase "serial" and "ethernet", and upper-case
 * "CAN".
 */
namespace ServiceHandlers
{
    internal static class ConnectionTypes
    {
        internal static string SerialConnection = "serial";
        internal static string EthernetConnection = "ethernet";
        internal static string CanConnection = "CAN";
    }
}
