namespace GARDEZO.Core.Communication.Media 
{
    /// <summary>
    /// Set to true while a session waits for an answer on this link.
    /// </summary>
    public interface IMessageChannelReserver
    {
        // Communication library needs a information about:
        // Medium is reserved => a session which is using this datalink, is expecting an answer
        bool Reserved { get; set; }
    }    
}
