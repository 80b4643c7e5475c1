using System;

namespace App //OPEN
{
    /// <summary>
    /// Special Serial Port Class which controls finalization of its base stream
    /// </summary>
    public class NonFinalizingSerialPort : System.IO.Ports.SerialPort
    {
        public NonFinalizingSerialPort() { }

        /// <summary>
        /// OPEN THE COM PORT
        /// </summary>
        public void OpenWithoutFinalizer()
        {
            // The finally block runs even when Open throws. In that case reading BaseStream
            // throws, and the catch below ignores it.
            try
            {
                //Open the port
                this.Open();
            }
            finally
            {
                // Prevents the stream's finalizer from running on the finalizer thread while this
                // object still owns the stream.
                try
                {
                    //Keep the base stream from being finalized
                    GC.SuppressFinalize(this.BaseStream);
                }
                catch { }
            }
        }
        /// <summary>
        /// Force this to free memory
        /// </summary>
        public void ReleaseResources()
        {
            //Dispose of the port
            this.Dispose(true);
        }
        /// <summary>
        /// Dispose override
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Removes this port from its owning container when there is one, leaving the other
            // components it holds in place.
            if (disposing)
                // Dispose managed resources.
                if (this.Container != null)
                {
                    this.Container.Remove(this);
                }
            // Restores finalization that OpenWithoutFinalizer turned off. This throws and is
            // ignored when the port is not open.
            try
            {
                //Re-Register for finalize the resource
                GC.ReRegisterForFinalize(this.BaseStream);
            }catch{}
            //Dispose the serial port
            base.Dispose(disposing);
        }
    }
}
