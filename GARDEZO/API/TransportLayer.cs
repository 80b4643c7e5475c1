/*
 * Lists the transports a connection can use, each pairing a protocol with TCP, UDP or serial.
 */
namespace GARDEZO.API 
{
    public enum TransportLayer
    {
        HmiOverTcp,
        HmiOverUdp,
        HmiOverSerial,
        HmiServerSerial,
        HmiServerTcp,
        FcOverTcp,
        FcOverSerial,
        DdcpOverTcp,
        SLoadOverSerial,
        MbootOverSerial
    }
}
