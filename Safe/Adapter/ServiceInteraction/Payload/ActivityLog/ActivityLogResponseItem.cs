/*
 * Describes one activity log entry as a data contract with seven string members. Each member is
 * serialized under the lower-case key given in its DataMember attribute. Values stay strings and
 * are neither parsed nor checked here.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.ActivityLog
{
    [DataContract]
    public class ActivityLogResponseItem
    {
        private string timestamp_v;
        private string requested_v;
        private string active_v;
        private string reached_v;
        private string error_v;
        private string io_v;
        private string extra_v;

        [DataMember(Name="timestamp")]
        public string TimeStamp
        {
            get { return timestamp_v; }
            set { timestamp_v = value; }
        }

        /// <summary>
        /// The wire key comes from Name, not from the property name, so Reguested reads and writes
        /// the "requested" key, and renaming the property leaves the serialized form unchanged.
        /// </summary>
        [DataMember(Name = "requested")]
        public string Reguested
        {
            get { return requested_v; }
            set { requested_v = value; }
        }

        [DataMember(Name = "active")]
        public string Active
        {
            get { return active_v; }
            set { active_v = value; }
        }

        [DataMember(Name = "reached")]
        public string Reached
        {
            get { return reached_v; }
            set { reached_v = value; }
        }

        [DataMember(Name = "error")]
        public string Error
        {
            get { return error_v; }
            set { error_v = value; }
        }

        [DataMember(Name = "io")]
        public string Io
        {
            get { return io_v; }
            set { io_v = value; }
        }

        [DataMember(Name = "extra")]
        public string Extra
        {
            get { return extra_v; }
            set { extra_v = value; }
        }
    }
}
