/*
 * Connected is 0 here, while DataLinkState has Disconnected at 0, so the two must not be cast into
 * each other.
 */
namespace GARDEZO.Core.Communication.Media 
{
    public enum ProtocolState
    {
        Connected,
        Disconnected,
    }
}
