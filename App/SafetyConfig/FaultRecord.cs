/*
 * Describes one fault entry: its code, fault text, type, date, operating time and whether
 * translation is needed. It also keeps a list of extra named parameters.
 */
using System;
using System.Collections.Generic;

namespace App.SafetyConfig
{
    public class FaultRecord
    {
        DateTime _date;

        public FaultRecord()
        {
            // The parameter list is created here and the field is readonly, so Parameters is never
            // null and callers add to it rather than replace it.
            _details = new List<NamedValue>();
        }

        string _code;
        string _fault;
        string _type;
        OperatingTimeValue _operatingTimeDetail;
        bool _translationNeeded;

        public string CodeValue
        {
            get { return _code; }
            set { _code = value; }
        }

        public string FaultValue
        {
            get { return _fault; }
            set { _fault = value; }
        }

        public string TypeValue
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Null until assigned, because the constructor creates no OperatingTimeValue.
        /// </summary>
        public OperatingTimeValue OperatingTime
        {
            get { return _operatingTimeDetail; }
            set { _operatingTimeDetail = value; }
        }

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public bool TranslationNeeded
        {
            get { return _translationNeeded; }
            set { _translationNeeded = value; }
        }
    
        readonly List<NamedValue> _details;

        public List<NamedValue> Parameters
        {
            get { return _details; }
        }
    }
}
