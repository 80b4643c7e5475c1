/*
 * Holds a parameter's description as a plain record. ParameterNumberText is write-only and turns a
 * "group-number" string into a single numeric ParameterNumber. Every other property simply stores
 * and returns its field.
 */
using GARDEZO.Core.Transport.FC.Parameter;
using System;
using System.Collections.Generic;

namespace App
{
    public class ParameterDescriptor : IFcParameter
    {
        private string name;

        private Int16 conversionIndex;

        private byte dataType;

        /// <summary>
        /// The list is stored as given, not copied, and stays null until it is set.
        /// </summary>
        private List<NamedValue> values;

        private byte parameterIndex;

        private UInt16 parameterNumber;

        public ParameterDescriptor()
        {
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public string ParameterNumberText
        {
            set
            {
                // The text needs a dash; without one parts[1] does not exist and the indexing
                // throws.
                string[] parts = value.Split('-');
                // Convert.ToByte throws on text that is not a number from 0 to 255.
                byte group = Convert.ToByte(parts[0]);
                // The group counts in hundreds, so "5-12" gives 12 + 5 × 100 = 512 and "1-20"
                // gives 120.
                ParameterNumber = (ushort)(Convert.ToUInt16(parts[1]) + (group * 100));
            }
        }

        public Int16 ConversionIndex
        {
            get
            {
                return conversionIndex;
            }
            set
            {
                conversionIndex = value;
            }
        }

        public byte DataType
        {
            get
            {
                return dataType;
            }
            set
            {
                dataType = value;
            }
        }

        public List<NamedValue> Values
        {
            get
            {
                return values;
            }
            set
            {
                values = value;
            }
        }

        public byte ParameterIndex
        {
            get
            {
                return parameterIndex;
            }
            set
            {
                parameterIndex = value;
            }
        }

        public UInt16 ParameterNumber
        {
            get
            {
                return parameterNumber;
            }
            set
            {
                parameterNumber = value;
            }
        }
    }
}
