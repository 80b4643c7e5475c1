/*
 * Carries the activity log back as a list of ActivityLogResponseItem entries under "logItems". The
 * list is never created here, so it stays null unless set or deserialized.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.ActivityLog
{
    /// <summary>
    /// Response data for the activity log
    /// </summary>
    [DataContract]
    public class ReadActivityLogResponse
    {
        private List<ActivityLogResponseItem> logitems_v;

        [DataMember(Name = "logItems")]
        public List<ActivityLogResponseItem> LogItems
        {
            get { return logitems_v; }
            set { logitems_v = value; }
        }
    }
}
