/*
 * Holds a serial port's name with a description text, and records whether that description has
 * been assigned since construction and whether the port is to be skipped on a scan.
 */
namespace App
{
    internal class PortEntry
    {
        /// <summary>
        /// Becomes true on the first assignment to Description, and nothing sets it back to false.
        /// </summary>
        public bool IsDescriptionEdited { get { return isDescriptionEdited; } } bool isDescriptionEdited = false;
        public bool DontIncludeOnScan { get { return dontIncludeOnScan; } set { dontIncludeOnScan = value; } } bool dontIncludeOnScan = false;

        #region Variables
        string portName = string.Empty;
        string description = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// The constructor's description is the starting text that later assignments append to.
        /// </summary>
        public PortEntry(string portName, string description)
        {
            this.portName = portName;
            this.description = description;
        }
        #endregion

        #region Properties
        public string PortName { get { return portName; } }
        /// <summary>
        /// Appends to the Description and marks it as edited
        /// </summary>
        public string Description { get { return description; } set { description += EncodedStrings.DecodeString(80072) + value; isDescriptionEdited = true; } }
        #endregion
    }
}
