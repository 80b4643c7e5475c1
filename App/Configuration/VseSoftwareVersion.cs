using System;
using System.Globalization;

namespace App.Configuration
{
    /// <summary>
    /// Software version of a VSE, made of a major and a minor part
    /// </summary>
    public class VseSoftwareVersion : VseVersionBase
    {      
        private int _vseSwMinor;
        private int _vseSwMajor;

        /// <summary>
        /// The minor part comes first in the parameter order, but the major part comes first in
        /// DisplayVersion.
        /// </summary>
        internal VseSoftwareVersion(byte vseSwMinor, byte vseSwMajor)
        {
            VseSwMajor = vseSwMajor;
            VseSwMinor = vseSwMinor;
        }

        /// <summary>
        /// VSE SW Version Minor
        /// </summary>
        public int VseSwMinor
        {
            get { return _vseSwMinor; }
            private set { _vseSwMinor = value; }
        }

        /// <summary>
        /// VSE SW Version Major
        /// </summary>
        public int VseSwMajor
        {
            get { return _vseSwMajor; }
            private set { _vseSwMajor = value; }
        }

        /// <summary>
        /// This gets the SW version for display. This is Major SW version "." Minor SW version
        /// </summary>
        public string DisplayVersion
        {
            get
            {
                // Major 2 and minor 5 display as "2.5"; the invariant culture keeps the separator
                // the same under every locale.
                return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", VseSwMajor, VseSwMinor);
            }
        }
    }
}
