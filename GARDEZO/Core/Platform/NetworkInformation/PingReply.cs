using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.NetworkInformation
{
    /// <summary>
    /// Condensed mock class
    /// </summary>
    [ComVisible(true)]
    public class PingReply
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PingReply"/> class.
        /// </summary>
        public PingReply()
        {
        }

        /// <summary>
        /// Both values are freely settable, so a reply can be built by hand rather than only
        /// produced by a ping.
        /// </summary>
        private PingStatus status;
        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public PingStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        /// <summary>
        /// Stays 0 unless set; callers should check Status before trusting it.
        /// </summary>
        private long roundtripTime;
        /// <summary>
        /// Gets or sets the roundtrip time.
        /// </summary>
        /// <value>
        /// The roundtrip time.
        /// </value>
        public long RoundtripTime
        {
            get
            {
                return roundtripTime;
            }
            set
            {
                roundtripTime = value;
            }
        }
    }
}
