/*
 * Presents five fields of an IFaultStructureTime (Year, Day, Hour, Minute and Second) as a fixed
 * collection of named fault elements. A position lookup maps to a name and defers to the name
 * lookup. The name lookup creates each FaultElement from the field's ToString text on first
 * request, caches it, and returns the cached instance afterward. Count and Contains agree with the
 * same five names.
 */
using System;

namespace App
{
    using GARDEZO.Core.Common.Fault;

    public class TimeFaultElements : FaultElementBase
    {
        private const string YearName = "Year";
        private const string DayName = "Day";
        private const string HourName = "Hour";
        private const string MinuteName = "Minute";
        private const string SecondName = "Second";

        /// <summary>
        /// Each field is read only once, when its element is first built.
        /// </summary>
        private readonly IFaultStructureTime structure;

        public TimeFaultElements(string name, IFaultStructureTime structure) : base(name, null)
        {
            this.structure = structure;
        }

        /// <summary>
        /// Order is 0 Year, 1 Day, 2 Hour, 3 Minute, 4 Second. Unlike the date collection, index 1
        /// is Day, since no Month exists here.
        /// </summary>
        public override IFaultElement this[int index]
        {
            get
            {
                switch (index)
                {
                    default:
                        // Any index below 0 or above 4 lands here.
                        throw new IndexOutOfRangeException();

                    case 0: return this["Year"];
                    case 1: return this["Day"];
                    case 2: return this["Hour"];
                    case 3: return this["Minute"];
                    case 4: return this["Second"];

                }
            }

        }

        /// <summary>
        /// Exact, case-sensitive match. "Month", "Millisecond" and null all fall to the default
        /// branch and throw.
        /// </summary>
        public override IFaultElement this[string name]
        {
            get
            {

                switch (name)
                {

                    case "Year":
                        return yearElement ?? (yearElement = new FaultElement("Year", structure.Year.ToString()));

                    case "Day":
                        return dayElement ?? (dayElement = new FaultElement("Day", structure.Day.ToString()));

                    case "Hour":
                        return hourElement ?? (hourElement = new FaultElement("Hour", structure.Hour.ToString()));

                    case "Minute":
                        return minuteElement ?? (minuteElement = new FaultElement("Minute", structure.Minute.ToString()));

                    case "Second":
                        return secondElement ?? (secondElement = new FaultElement("Second", structure.Second.ToString()));

                    default:
                        throw new ArgumentOutOfRangeException(string.Format("[ArgumentOutOfRange_FaultStructureAdapter_Name_{0}]", name));

                }
            }

        }

        public override int Count
        {
            get
            {
                // Equals the five positions 0–4 served by the integer indexer.
                return 5;
            }
        }

        /// <summary>
        /// Mirrors the string indexer's cases, so true means a name lookup succeeds.
        /// </summary>
        public override bool Contains(string name)
        {
            switch (name)
            {

                case "Year":
                case "Day":
                case "Hour":
                case "Minute":
                case "Second":
                    return true;

            }
            return false;

        }

        /// <summary>
        /// One cache per name, null until first requested. After that, the element keeps the value
        /// text captured at creation.
        /// </summary>
        private FaultElement yearElement;
        private FaultElement dayElement;
        private FaultElement hourElement;
        private FaultElement minuteElement;
        private FaultElement secondElement;
    }

}
