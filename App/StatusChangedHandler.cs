/*
 * Callback signature for status changes that carries MessageEventArgs.
 */
namespace App
{
    public delegate void StatusChangedHandler(object sender, MessageEventArgs e);
}
