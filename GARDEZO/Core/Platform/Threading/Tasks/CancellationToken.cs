using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.Threading.Tasks
{
    /// <summary>
    /// Condensed mock class
    /// </summary>
    [ComVisible(true)]
    public class CancellationToken
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CancellationToken"/> class.
        /// </summary>
        public CancellationToken()
        {
        }

        /// <summary>
        /// Plain field with no locking or volatile, and settable by anyone; a value set on one
        /// thread is not guaranteed to be seen at once on another.
        /// </summary>
        private bool isCancellationRequested;
        /// <summary>
        /// Indicates whether cancellation of an asynchronous procedure has been requested.
        /// </summary>
        /// <value>
        ///   <see langword="true" /> if is cancellation requested; otherwise, <see langword="false" />.
        /// </value>
        public bool IsCancellationRequested
        {
            get
            {
                return isCancellationRequested;
            }
            set
            {
                isCancellationRequested = value;
            }
        }
    }
}
