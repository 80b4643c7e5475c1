namespace GARDEZO.Core.Communication.Media
{
    /// <summary>
    /// Transmit sends raw bytes; replies come back through the DataReceived event.
    /// </summary>
    public interface IMessageChannel
    {
        event DataReceived DataReceived;

        /// <summary>
        /// Transmit message bytes..
        /// </summary>
        /// <param name="message"> The summary.</param>
        void Transmit(byte[] message);

        string Name {get;}

        string ShortName { get; }
    }
}
