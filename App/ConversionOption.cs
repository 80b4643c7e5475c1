/*
 * Pairs an integer value with a display name for IConversionPair consumers; the constructor sets
 * both, every setter is private, and IsVisible always starts true and nothing in this class
 * changes it afterwards.
 */
using GARDEZO.Core.Variable.Formatting;

namespace App {
    public class ConversionOption : IConversionPair {
        private string name;
        private int value;
        private bool isVisible;

        public ConversionOption(int optionValue, string optionName) {
            Value = optionValue;
            Name = optionName;
            IsVisible = true;
        }

        public string Name {
            get {
                return name;
            }
            private set {
                name = value;
            }
        }

        public int Value {
            get {
                return this.value;
            }
            private set {
                // this.value names the field, because a bare value inside a setter is the setter's
                // implicit parameter.
                this.value = value;
            }
        }

        public bool IsVisible {
            get {
                return isVisible;
            }
            private set {
                isVisible = value;
            }
        }
    }
}
