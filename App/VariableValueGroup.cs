/*
 * Presents a list of formatted variables both as one variable value and as a collection of
 * variable values. Items can be looked up by position, where an optional parameter-index source
 * marks invisible items as hidden on access, or by name. The formatted value joins every item's
 * formatted value into one string. The scalar value properties are plain storage that this class
 * does not derive from the items.
 */
namespace App {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GARDEZO.Core.Platform.Data.Collection;
    using GARDEZO.Core.Common.Variable;

    public class VariableValueGroup : GARDEZO.Core.Common.Variable.IVariableValue, GARDEZO.Core.Platform.Data.Collection.ICollection<GARDEZO.Core.Common.Variable.IVariableValue> {
        
        /// <summary>
        /// The group's members. The caller's list is kept without copying, so later changes to that
        /// list, and the hidden flag the indexer sets on an item, are seen by both sides.
        /// </summary>
        private readonly IList<FormattedVariable> items;
        /// <summary>
        /// Optional visibility source. firstIndex is the parameter index of items[0], so item i is
        /// checked at firstIndex + i.
        /// </summary>
        private readonly GARDEZO.Core.Transport.DDCP.DataModel.IParameterIndices parameterIndices;
        private readonly int firstIndex;
        private string name;
        private ushort dataType;
        private string defaultFormatter;
        private object unformattedValue;
        private string valueAsString;
        private double valueAsDouble;
        private byte[] valueAsBinary;
        private Nullable<System.DateTime> valueAsDateTime;
        private Nullable<System.TimeSpan> valueAsTimeSpan;
        private readonly GARDEZO.Core.Common.Variable.VariableAttributes attributes;
        
        public VariableValueGroup(IList<FormattedVariable> items, ushort dataType = 0, GARDEZO.Core.Transport.DDCP.DataModel.IParameterIndices parameterIndices = null, int firstIndex = 0) {
            this.items = items;
            this.parameterIndices = parameterIndices;
            this.firstIndex = firstIndex;
            this.DataType = dataType;
        }
        
        public string Name {
            get {
                return this.name;
            }
            private set {
                this.name = value;
            }
        }
        
        /// <summary>
        /// On each positional access, hides the item when the parameter indices report firstIndex +
        /// index as not visible; for example, firstIndex 300 and index 2 checks 302. The hidden
        /// flag is only ever added here, never cleared, and the sum is cast to ushort. With no
        /// parameter indices, the item is returned unchanged.
        /// </summary>
        GARDEZO.Core.Common.Variable.IVariableValue GARDEZO.Core.Platform.Data.Collection.ICollection<GARDEZO.Core.Common.Variable.IVariableValue>.this[int index] {
            get {
                if ((this.parameterIndices != null)) {
                    if ((this.parameterIndices.GetIsVisible(((ushort)((this.firstIndex + index))))) == false) {
                        this.items[index].Attributes |= GARDEZO.Core.Common.Variable.VariableAttributes.IsHidden;
                    }
                }
                return this.items[index];
            }
        }
        
        /// <summary>
        /// Returns the first item whose name matches exactly, or null when none does.
        /// </summary>
        GARDEZO.Core.Common.Variable.IVariableValue GARDEZO.Core.Platform.Data.Collection.ICollection<GARDEZO.Core.Common.Variable.IVariableValue>.this[string itemName] {
            get {
                return this.items.FirstOrDefault(item => item.Name == itemName);
            }
        }
        
        public int Count {
            get {
                return this.items.Count;
            }
        }
        
        public bool Contains(string name) {
            return this.items.Any(item => item.Name == name);
        }
        
        public ushort DataType {
            get {
                return this.dataType;
            }
            private set {
                this.dataType = value;
            }
        }
        
        /// <summary>
        /// Starts from a fixed prefix string and appends each item's formatted value through a
        /// per-item format. It then drops the last character of the result and wraps the rest in an
        /// outer format. The same formatter argument is passed to every item.
        /// </summary>
        public string GetFormattedValue(string formatter = null) {
            string a = EncodedStrings.DecodeString(36682);
            for (int b = 0; (b < this.Count); b = (b + 1)) {
                a += string.Format(EncodedStrings.DecodeString(69534), this.items[b].GetFormattedValue(formatter));
            }
            return string.Format(EncodedStrings.DecodeString(69547), a.Remove((a.Length - 1)));
        }
        
        public string DefaultFormatter {
            get {
                return this.defaultFormatter;
            }
            private set {
                this.defaultFormatter = value;
            }
        }
        
        public object UnformattedValue {
            get {
                return this.unformattedValue;
            }
            set {
                this.unformattedValue = value;
            }
        }
        
        public string ValueAsString {
            get {
                return this.valueAsString;
            }
            set {
                this.valueAsString = value;
            }
        }
        
        public double ValueAsDouble {
            get {
                return this.valueAsDouble;
            }
            set {
                this.valueAsDouble = value;
            }
        }
        
        public byte[] ValueAsBinary {
            get {
                return this.valueAsBinary;
            }
            set {
                this.valueAsBinary = value;
            }
        }
        
        public Nullable<System.DateTime> ValueAsDateTime {
            get {
                return this.valueAsDateTime;
            }
            set {
                this.valueAsDateTime = value;
            }
        }
        
        public Nullable<System.TimeSpan> ValueAsTimeSpan {
            get {
                return this.valueAsTimeSpan;
            }
            set {
                this.valueAsTimeSpan = value;
            }
        }
        
        public GARDEZO.Core.Common.Variable.VariableAttributes Attributes {
            get {
                return this.attributes;
            }
        }
        
        /// <summary>
        /// Always reports writable, in line with the public setters on the value properties.
        /// </summary>
        public bool IsReadOnly {
            get {
                return false;
            }
        }
    }
}
