/*
 * Status snapshot of four independent bool flags, ready, run, fault and alarm, plus a double
 * speed. Nothing ties the flags together, so any combination can be represented, such as run and
 * fault both true.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class GetDriveOperatingStatusResponse
    {
        private bool _ready;

        [DataMember(Name = "ready")]
        public bool Ready
        {
            get { return this._ready; }
            set { this._ready = value; }
        }
        
        private bool _run;
        
        [DataMember(Name = "run")]
        public bool Run
        {
            get { return this._run; }
            set { this._run = value; }
        }

        private bool _fault;
        
        [DataMember(Name = "fault")]
        public bool Fault
        {
            get { return this._fault; }
            set { this._fault = value; }
        }
        
        private bool _alarm;
        
        [DataMember(Name = "alarm")]
        public bool Alarm
        {
            get { return this._alarm; }
            set { this._alarm = value; }
        }

        /// <summary>
        /// A double, so fractional speeds round-trip. An absent key leaves 0.0, which cannot be
        /// told apart from a reported zero.
        /// </summary>
        private double _speed;
        
        [DataMember(Name = "speed")]
        public double Speed
        {
            get { return this._speed; }
            set { this._speed = value; }
        }
    }
}
