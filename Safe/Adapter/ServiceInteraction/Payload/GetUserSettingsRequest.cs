/*
 * Empty request contract for reading user settings, with no data members.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class GetUserSettingsRequest
    {
    }
}
