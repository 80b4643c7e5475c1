using System;
using System.Collections.Generic;
using GARDEZO.Core.Transport.Mboot.Protocol.EventStorage;

namespace App {
    /// <summary>
    /// Façade for use with low level protocol commands.
    /// </summary>
    public class MbootClient {
        private GARDEZO.Core.Transport.Mboot.Protocol.IMemoryConnection connection;
        private IMbootClient client;
        private ScriptRunner scriptRunner;

        /// <summary>
        /// Constructor without an explicit baud rate.
        /// </summary>
        /// <param name="connection">A valid memory connection.</param>
        /// <param name="eventHandler">The event handler used for logging.</param>
        public MbootClient(GARDEZO.Core.Transport.Mboot.Protocol.IMemoryConnection connection, GARDEZO.Core.Transport.Mboot.Protocol.EventStorage.IEventHandler eventHandler) : this(connection, eventHandler, null) {
        }

        /// <summary>
        /// Constructor with an optional baud rate.
        /// </summary>
        /// <param name="connection">A valid memory connection.</param>
        /// <param name="eventHandler">The event handler used for logging.</param>
        /// <param name="baudRate">Baud rate for the serial port communication with the MCU, or null for the client's default.</param>
        public MbootClient(GARDEZO.Core.Transport.Mboot.Protocol.IMemoryConnection connection, GARDEZO.Core.Transport.Mboot.Protocol.EventStorage.IEventHandler eventHandler, uint? baudRate) {
            this.connection = connection;
            // A null baud rate picks the constructor without one, so the client keeps its own
            // default rather than receiving zero.
            if (baudRate.HasValue) {
                client = new IMbootClient(this.connection, eventHandler, baudRate.Value);
            }
            else {
                client = new IMbootClient(this.connection, eventHandler);
            }
            // Both sources are subscribed here and never unsubscribed, so the client and script
            // runner keep this façade reachable for as long as they live.
            client.MessageReceived += this.OnClientMessage;
            scriptRunner = new ScriptRunner(client, eventHandler);
            scriptRunner.Message += this.OnScriptRunnerMessage;
        }
        /// <summary>
        /// All Low level command status events are sent through this subscribable event
        /// </summary>
        public event DebugMessageHandler2 StatusChanged;

        /// <summary>
        /// Script runner and client messages are merged into the single StatusChanged stream, so
        /// subscribers cannot tell which layer produced a line.
        /// </summary>
        private void OnScriptRunnerMessage(object sender, string message) 
        {
            this.RaiseStatus(message);
        }
        private void OnClientMessage(object sender, string message) 
        {
            this.RaiseStatus(message);
        }

        /// <summary>
        /// Executes the given list of requests.
        /// </summary>
        /// <param name="requests">List of requests to execute</param>
        /// <returns>True if execution completes without error</returns>
        public bool SendFrames(List<FileRequest> requests) 
        {
            return scriptRunner.ExecuteCommands(requests);
        }
        /// <summary>
        /// Runs the script found at the path specified.
        /// </summary>
        /// <param name="path">The path of the file to run.</param>
        /// <returns>True if the run completed without error</returns>
        public bool SendCommand(string path) 
        {
            try {
                return scriptRunner.RunScript(path);
            }
            catch (Exception ee) {
                // Only the message is carried over; the original exception type, stack trace and
                // inner exception are dropped.
                throw new Exception(ee.Message);
            }
        }
        private void RaiseStatus(string message) 
        {
            // With no subscriber the status message is discarded; nothing is queued for later
            // listeners.
            if (StatusChanged != null) {
                StatusChanged(this, "BLHost.History " + message);
            }
        }
        /// <summary>
        /// Reports the library version and the status of the underlying layers.
        /// </summary>
        public string Description {
            get {
                // Reading this property touches both the script runner and the client, so it
                // reflects their state at the moment of the call.
                return "BLHost Library version 2.0 (adapted from NXP)\r\n" + scriptRunner.LastStatus + "\r\n" + client.Description;
            }
        }
        /// <summary>
        /// Gets/Sets the corresponding value of the script runner.
        /// </summary>
        public int Timeout {
            get {
                // This property reads and writes the script runner's ErrorCount, not a time value,
                // so callers setting it change that counter.
                return scriptRunner.ErrorCount;
            }
            set {
                scriptRunner.ErrorCount = value;
            }
        }
    }
}
