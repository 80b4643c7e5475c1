/*
 * Presents the eight fields of an IFaultStructureDate as a fixed collection of named fault
 * elements. Callers look elements up either by position or by name. Position lookups translate the
 * position to a name and reuse the name lookup. The name lookup builds each FaultElement the first
 * time it is asked for, from the structure field's ToString text, and caches it in a field. Later
 * requests for that name return the cached element without reading the structure again. Count and
 * Contains describe the same eight names.
 */
using System;

namespace App
{
    using GARDEZO.Core.Common.Fault;

    public class DateFaultElements : FaultElementBase
    {
        /// <summary>
        /// The switches below match string literals rather than these constants, so editing a
        /// constant alone changes no lookup.
        /// </summary>
        private const string YearName = "Year";
        private const string MonthName = "Month";
        private const string DayName = "Day";
        private const string HourName = "Hour";
        private const string MinuteName = "Minute";
        private const string SecondName = "Second";
        private const string MillisecondName = "Millisecond";
        private const string ReservedName = "Reserved";

        /// <summary>
        /// Supplied at construction. Each field is read only once, when its element is first
        /// requested.
        /// </summary>
        private readonly IFaultStructureDate structure;

        public DateFaultElements(string name, IFaultStructureDate structure) : base(name, null)
        {
            this.structure = structure;
        }

        /// <summary>
        /// Positions follow a fixed order: 0 Year, 1 Month, 2 Day, 3 Hour, 4 Minute, 5 Second, 6
        /// Millisecond, 7 Reserved. Index 3, for example, returns the same cached object as
        /// this["Hour"].
        /// </summary>
        public override IFaultElement this[int index]
        {
            get
            {
                switch (index)
                {
                    default:
                        // Covers negatives and anything above 7.
                        throw new IndexOutOfRangeException();

                    case 0: return this["Year"];
                    case 1: return this["Month"];
                    case 2: return this["Day"];
                    case 3: return this["Hour"];
                    case 4: return this["Minute"];
                    case 5: return this["Second"];
                    case 6: return this["Millisecond"];
                    case 7: return this["Reserved"];

                }
            }

        }

        /// <summary>
        /// Matching is exact and case-sensitive. For a numeric Hour of 14, the first call stores
        /// and returns an element named "Hour" with value "14". Every later call returns that same
        /// element.
        /// </summary>
        public override IFaultElement this[string name]
        {
            get
            {

                switch (name)
                {

                    case "Year":
                        return yearElement ?? (yearElement = new FaultElement("Year", structure.Year.ToString()));

                    case "Month":
                        return monthElement ?? (monthElement = new FaultElement("Month", structure.Month.ToString()));

                    case "Day":
                        return dayElement ?? (dayElement = new FaultElement("Day", structure.Day.ToString()));

                    case "Hour":
                        return hourElement ?? (hourElement = new FaultElement("Hour", structure.Hour.ToString()));

                    case "Minute":
                        return minuteElement ?? (minuteElement = new FaultElement("Minute", structure.Minute.ToString()));

                    case "Second":
                        return secondElement ?? (secondElement = new FaultElement("Second", structure.Second.ToString()));

                    case "Millisecond":
                        return millisecondElement ?? (millisecondElement = new FaultElement("Millisecond", structure.Millisecond.ToString()));

                    case "Reserved":
                        return reservedElement ?? (reservedElement = new FaultElement("Reserved", structure.Reserved.ToString()));

                    default:
                        // A null or unmatched name, such as "year", reaches this branch.
                        throw new ArgumentOutOfRangeException(string.Format("[ArgumentOutOfRange_FaultStructureAdapter_Name_{0}]", name));

                }
            }

        }

        public override int Count
        {
            get
            {
                // Fixed at eight, matching positions 0–7 and the names accepted by Contains.
                return 8;
            }
        }

        /// <summary>
        /// Accepts exactly the names the string indexer serves, so a true result means the indexer
        /// will not throw. Null returns false.
        /// </summary>
        public override bool Contains(string name)
        {
            switch (name)
            {

                case "Year":
                case "Month":
                case "Day":
                case "Hour":
                case "Minute":
                case "Second":
                case "Millisecond":
                case "Reserved":
                    return true;

            }
            return false;

        }

        /// <summary>
        /// Lazily filled caches, one per name. Each stays null until its name is first requested.
        /// </summary>
        private FaultElement yearElement;
        private FaultElement monthElement;
        private FaultElement dayElement;
        private FaultElement hourElement;
        private FaultElement minuteElement;
        private FaultElement secondElement;
        private FaultElement millisecondElement;
        private FaultElement reservedElement;
    }

}
