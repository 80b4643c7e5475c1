/*
 * Callback signature that passes a sender and a debug text string.
 */
namespace App
{
    public delegate void DebugMessageHandler2(object sender, string debugInfo);
}
