using App.Configuration;

namespace ServiceHandlers
{
    /// <summary>
    /// The software version of a drive's safety board.
    /// </summary>
    public class BoardVersion
    {
        public BoardVersion(VseVersionBase version)
        {
            VseSwMajor = version.VseSwMajor;
            Text = version.DisplayVersion;
        }

        public int VseSwMajor { get; private set; }

        public string Text { get; private set; }

        public string VseBinaryVersion
        {
            get { return Text; }
        }
    }
}
