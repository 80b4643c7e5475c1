using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.CommissioningReport
{
    /// <summary>
    /// This class contains a report about the type of commissioning
    /// </summary>
    [DataContract]
    public class ReportCommissioningType
    {
        /// <summary>
        /// Each commissioning kind pairs a display text with a selected flag; the texts come from
        /// the caller, not from here.
        /// </summary>
        private string firstcommissioningtext_v;
        private bool firstcommissioningselected_v;
        private string recommissioningtext_v;
        /// <summary>
        /// The double underscore in this field name does not affect serialization, which uses
        /// "reCommissioningSelected".
        /// </summary>
        private bool recommissioningselected__v;
        private string maintenancetext_v;
        private bool maintenanceselected_v;

        /// <summary>
        /// Gets or sets the first commissioning text.
        /// </summary>
        /// <value>The first commissioning text.</value>
        [DataMember(Name = "firstCommissioningText")]
        public string FirstCommissioningText
        {
            get { return firstcommissioningtext_v; }
            set { firstcommissioningtext_v = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ReportCommissioningType"/> is firstcommissioningselected.
        /// </summary>
        /// <value><c>true</c> if firstcommissioningselected; otherwise, <c>false</c>.</value>
        [DataMember(Name = "firstCommissioningSelected")]
        public bool FirstCommissioningSelected
        {
            // Nothing here keeps the three selected flags exclusive; any combination, including
            // none, serializes as given.
            get { return firstcommissioningselected_v; }
            set { firstcommissioningselected_v = value; }
        }

        /// <summary>
        /// Gets or sets the re commissioning text.
        /// </summary>
        /// <value>The re commissioning text.</value>
        [DataMember(Name = "reCommissioningText")]
        public string ReCommissioningText
        {
            get { return recommissioningtext_v; }
            set { recommissioningtext_v = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [re commissioning selected].
        /// </summary>
        /// <value><c>true</c> if [re commissioning selected]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "reCommissioningSelected")]
        public bool ReCommissioningSelected
        {
            get { return recommissioningselected__v; }
            set { recommissioningselected__v = value; }
        }

        /// <summary>
        /// Gets or sets the maintenance text.
        /// </summary>
        /// <value>The maintenance text.</value>
        [DataMember(Name = "maintenanceText")]
        public string MaintenanceText
        {
            get { return maintenancetext_v; }
            set { maintenancetext_v = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [maintenance selected].
        /// </summary>
        /// <value><c>true</c> if [maintenance selected]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "maintenanceSelected")]
        public bool MaintenanceSelected
        {
            get
            {
                // Defaults to false when the member is missing from the incoming data.
                return maintenanceselected_v;
            }
            set
            {
                maintenanceselected_v = value;
            }
        }
    }
}
