/*
 * Adds nothing of its own, so the dialog title id, display flag and messages all come from
 * DisplayDialogResponse.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class DisplayIncompatibleVersionInfoDialogResponse : DisplayDialogResponse
    {
    }
}
