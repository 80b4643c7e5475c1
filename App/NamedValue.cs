namespace App
{
    /// <summary>
    /// Name and value pair
    /// </summary>
    public class NamedValue
    {
        /// <summary>
        /// ParameterName
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// int Value of Parameter
        /// </summary>
        public int Value { set; get; }
    }
}
