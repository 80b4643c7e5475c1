/*
 * Holds the result of an alarm log request as two settable references: a list of log alarm
 * descriptions and the logged alarm data. It does no parsing of its own. Both stay null until a
 * caller assigns them, and the setters accept any value, including null.
 */
namespace App
{
    public class AlarmLogResponse : GARDEZO.Core.Transport.DDCP.Alarms.IAlarmLogResponse
    {
                private System.Collections.Generic.IList<GARDEZO.Core.Transport.DDCP.Alarms.ILogAlarmDescription> descriptions;

        /// <summary>
        /// Descriptions.
        /// </summary>       
                        public System.Collections.Generic.IList<GARDEZO.Core.Transport.DDCP.Alarms.ILogAlarmDescription> Descriptions
        {
            get { return descriptions; }
            set { descriptions = value; }
        }

                private GARDEZO.Core.Transport.DDCP.Alarms.ILogAlarmData loggedData;

        /// <summary>
        /// The logged alarm data.
        /// </summary>       
                        public GARDEZO.Core.Transport.DDCP.Alarms.ILogAlarmData LoggedData
        {
            get { return loggedData; }
            set { loggedData = value; }
        }

    }
}
