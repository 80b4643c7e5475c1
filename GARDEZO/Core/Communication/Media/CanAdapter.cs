namespace GARDEZO.Core.Communication.Media
{
    /// <summary>
    /// Base type for CAN adapters; the internal constructor means only types in this assembly can
    /// derive from it, while the protected setter lets those subclasses set the name.
    /// </summary>
    public abstract class CanAdapter
    {
        #region Fields

        /// <summary>
        /// The name of the CAN Adapter.
        /// </summary>
        private string _name;
        #endregion

        #region Constructor

        internal CanAdapter()
        {
        }

        #endregion

        /// <summary>
        /// Gets the name of the CAN adapter.
        /// </summary>
        public string Name
        {
            get { return _name; }

            // is protected instead of internal, so that you can have an adapter inherit from it in another namespace
            protected set { _name = value; }
        }
    }

}
