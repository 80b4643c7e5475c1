using GARDEZO.Core.Variable.Formatting;

namespace App
{
    /// <summary>
    /// The wizard conversion pair.
    /// </summary>
    public class ChoiceItem : IConversionPair
    {
        /// <summary>
        /// The name of the pair.
        /// </summary>
        private readonly string _name;

        /// <summary>
        /// The value of the pair.
        /// </summary>
        private readonly int _value;

        /// <summary>
        /// Flag indicating if the value is selectable.
        /// </summary>
        private readonly bool _isVisible;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChoiceItem"/> class.
        /// </summary>
        /// <param name="name"> The descriptive name of the value.</param>
        /// <param name="value">The value.</param>
        /// <param name="isVisible">The value is selectable.</param>
        public ChoiceItem(string name, int value, bool isVisible = true)
        {
            // Stored as given; the name is expected to be already translated by the caller.
            _name = name;
            _value = value;
            // Defaults to true because wizard page choices carry no visibility flag of their own.
            _isVisible = isVisible;
        }

        /// <summary>
        /// Gets the name of the pair.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the value of the pair.
        /// </summary>
        public int Value
        {
            // The raw value sent to the drive for this choice; DescribeWizardPage also uses it to
            // work out the choice list's minimum and maximum.
            get
            {
                return _value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the field of the conversion pair is visible.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
        }
    }
}
