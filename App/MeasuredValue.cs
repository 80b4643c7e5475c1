/*
 * An immutable measurement record that pairs a source reference with a double value and a 64-bit
 * timestamp, all set once in the constructor and exposed through read-only properties.
 */
using System;
using GARDEZO.Core.Common.Reference;

namespace App
{
    public class MeasuredValue : GARDEZO.Core.Common.Monitoring.IMeasuredValue
    {
        public MeasuredValue(IReference reference, double value, Int64 time)
        {
            // The reference is stored as given, with no null check, and is returned by Id.
            this.id = reference;
            this.value = value;
            this.timeStamp = time;
        }

        private IReference id;
        public IReference Id
        {
            get
            {
                return this.id;
            }
        }

        private double value;
        public double Value
        {
            get
            {
                return this.value;
            }
        }

        private Int64 timeStamp;
        public Int64 TimeStamp
        {
            get
            {
                return this.timeStamp;
            }
        }
    }
}
