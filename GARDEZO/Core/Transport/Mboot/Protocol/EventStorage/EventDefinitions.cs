/*
 * Classifies events as Error, Warning or Message, and turns definition ids and exceptions into
 * text.
 */
using System;

namespace GARDEZO.Core.Transport.Mboot.Protocol.EventStorage
{
    public enum EventType
    {
        Error,
        Warning,
        Message
    }

    public interface IEventDefinitions
    {
        string GetDefinitionText(string id);

        string FormatException(Exception exception);
    }
}
