/*
 * Records a text message tagged with its EventType.
 */
namespace GARDEZO.Core.Transport.Mboot.Protocol.EventStorage
{
    public interface IEventStorageLogger
    {
        void AddEvent(string message, EventType type);
    }
}
