using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Safe.Adapter.ServiceInteraction.Payload.Error;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    /// <summary>
    /// Response data returned from a dialog service indicating
    /// whether a dialog is to be displayed and any messages
    /// </summary>
    [DataContract]
    public class DisplayDialogResponse
    {
        /// <summary>
        /// Backing fields; the serialized names come from the DataMember attributes, not from these
        /// field names.
        /// </summary>
        private string dialogtitlelangid_v;
        private bool displaydialog_v;
        /// <summary>
        /// Stays null when the service sends no messages, so readers must check before enumerating.
        /// </summary>
        private List<Message> messages_v;

        /// <summary>
        /// Gets or sets the dialog title lang id.
        /// </summary>
        /// <value>The dialog title lang id.</value>
        [DataMember(Name = "dialogTitleLangId")] public string DialogTitleLangId
        {
            get { return dialogtitlelangid_v; }
            set { dialogtitlelangid_v = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [display dialog].
        /// </summary>
        /// <value><c>true</c> if [display dialog]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "displayDialog")] public bool DisplayDialog
        {
            // False also when the member is absent from the payload, since a bool field defaults
            // to false.
            get { return displaydialog_v; }
            set { displaydialog_v = value; }
        }

        /// <summary>
        /// Gets or sets the messages.
        /// </summary>
        /// <value>The messages.</value>
        [DataMember(Name = "messages")]
        public List<Message> Messages
        {
            get
            {
                return messages_v;
            }
            set
            {
                messages_v = value;
            }
        }
    }
}
