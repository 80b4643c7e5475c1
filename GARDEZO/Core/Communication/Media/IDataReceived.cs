/*
 * Callback for incoming bytes, passing the channel that received them.
 */
namespace GARDEZO.Core.Communication.Media
{
    public delegate void DataReceived(IMessageChannel sender, byte[] message);
}
