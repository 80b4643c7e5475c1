namespace GARDEZO.Core.Transport.Mboot.Protocol.EventStorage
{
    /// <summary>
    /// Records the events of a boot-loader session with their definition texts.
    /// </summary>
    public interface IEventHandler : IEventStorageLogger, IEventDefinitions
    {
    }
}
