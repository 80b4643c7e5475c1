/*
 * Callback signature that passes a sender and a message string.
 */
namespace App
{
    public delegate void LogMessageHandler(object sender, string debugInfo);
}
