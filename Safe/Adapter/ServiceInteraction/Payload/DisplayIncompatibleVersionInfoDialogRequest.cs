/*
 * Empty data contract used as the incompatible-version dialog request.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class DisplayIncompatibleVersionInfoDialogRequest
    {

    }
}
