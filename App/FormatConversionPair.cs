namespace App
{
	using GARDEZO.Core.Variable.Formatting;

	/// <summary>
	/// Class FormatConversionPair.
	/// Implements the <see cref="IConversionPair" />
	/// </summary>
	public class FormatConversionPair : IConversionPair
    {
        #region Fields

        /// <summary>
        /// The name
        /// </summary>
        string name;
        /// <summary>
        /// The value
        /// </summary>
        int value;
        /// <summary>
        /// The is visible
        /// </summary>
        bool isVisible;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            // Pairs a display name with a numeric value; IsVisible says whether the pair is shown.
            get => name;
            set => name = value;
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public int Value
        {
            get => this.value;
            set => this.value = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// </summary>
        /// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
        public bool IsVisible
        {
            get => isVisible;
            set => isVisible = value;
        }

        #endregion
    }
}
