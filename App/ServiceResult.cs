using GARDEZO.Core.Common.Return;

namespace App
{
    /// <summary>
    /// This object is the basic return object.
    /// </summary>
    public class ServiceResult : IServiceReturn
    {
        private bool ok;
        private ServiceError error;
        private short errorCode;
        private byte[] errorData;

        /// <summary>
        /// Leaves Ok false, ErrorCode 0 and Error and ErrorData null until set.
        /// </summary>
        public ServiceResult()
        {
        }

        /// <summary>
        /// Copies all four members from another result; a null argument throws
        /// NullReferenceException. ErrorData is assigned by reference, so both results share one
        /// array.
        /// </summary>
        public ServiceResult(IServiceReturn return_value)
        {
            this.Ok = return_value.Ok;
            this.Error = return_value.Error;
            this.ErrorCode = return_value.ErrorCode;
            this.ErrorData = return_value.ErrorData;
        }

        public bool Ok
        {
            get { return ok; }
            set { ok = value; }
        }

        public ServiceError Error
        {
            get { return error; }
            set { error = value; }
        }

        //error code related to the Error object.
        public short ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }

        //some serialized object related with the error.
        public byte[] ErrorData
        {
            get { return errorData; }
            set { errorData = value; }
        }
    }
}
