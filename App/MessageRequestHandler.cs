/*
 * Callback that asks for a message box, giving its icon type, caption, text and a caller object.
 */
namespace App
{
    using System.Windows.Forms;

    public delegate void MessageRequestHandler(MessageBoxIcon MsgType, string caption, string message, object userObj);
}
