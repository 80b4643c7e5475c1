/*
 * A message channel that must be connected before use and disposed after.
 */
using System;

namespace GARDEZO.Core.Communication.Media 
{
    /// <summary>
    /// Disconnected is 0, so an unset value reads as disconnected.
    /// </summary>
    public enum DataLinkState
    {
        Disconnected,
        Connected
    }

    public interface IDataLink : IMessageChannel, IDisposable
    {
        void Connect();

        DataLinkState State { get;}
    }
}
