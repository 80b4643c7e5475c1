/*
 * Delegate signatures for debug text, merging two longs into one, and connection events with link
 * and outcome.
 */
#region Using Directives

using GARDEZO.Core.Communication.Media;

#endregion

namespace App
{
    public delegate void DebugMessageHandler(object sender, string debugInfo);

    public delegate long LongBinaryOperator(long left, long right);

    public delegate void ConnectionEventHandler(string sender, IDataLink dataLink, ReadOutcome protocol);
}
