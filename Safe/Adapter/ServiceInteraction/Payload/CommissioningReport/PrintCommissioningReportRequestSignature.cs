using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.CommissioningReport
{
    /// <summary>
    /// Signature block for the printed report: each value travels with its own label text, for
    /// verification and for parameterization.
    /// </summary>
    [DataContract]
    public class PrintCommissioningReportRequestSignature
    {
        /// <summary>
        /// Holds which commissioning kind was chosen; null leaves the report without that section.
        /// </summary>
        private ReportCommissioningType commissioningtype_v;
        private string verificationtimestamptext_v;
        /// <summary>
        /// Timestamps are plain strings, so their format is whatever the sender supplies; no date
        /// parsing happens here.
        /// </summary>
        private string verificationtimestamp_v;
        private string verificationcompanytext_v;
        /// <summary>
        /// Company and user are likewise free text, and each of the twelve string members may be
        /// null.
        /// </summary>
        private string verificationcompany_v;
        private string verificationusertext_v;
        private string verificationuser_v;
        private string parameterizationtimestamptext_v;
        private string parameterizationtimestamp_v;
        private string parameterizationcompanytext_v;
        private string parameterizationcompany_v;
        private string parameterizationusertext_v;
        private string parameterizationuser_v;

        /// <summary>
        /// Gets or sets the commissioning type.
        /// </summary>
        /// <value>The commissioning type.</value>
        [DataMember(Name = "commissioningType")]
        public ReportCommissioningType CommissioningType
        {
            get { return commissioningtype_v; }
            set { commissioningtype_v = value; }
        }

        /// <summary>
        /// Gets or sets the verification time stamp text.
        /// </summary>
        /// <value>The verification time stamp text.</value>
        [DataMember(Name = "verificationTimeStampText")]
        public string VerificationTimeStampText
        {
            get { return verificationtimestamptext_v; }
            set { verificationtimestamptext_v = value; }
        }

        /// <summary>
        /// Gets or sets the verification time stamp.
        /// </summary>
        /// <value>The verification time stamp.</value>
        [DataMember(Name = "verificationTimeStamp")]
        public string VerificationTimeStamp
        {
            get { return verificationtimestamp_v; }
            set { verificationtimestamp_v = value; }
        }

        /// <summary>
        /// Gets or sets the verification company text.
        /// </summary>
        /// <value>The verification company text.</value>
        [DataMember(Name = "verificationCompanyText")]
        public string VerificationCompanyText
        {
            get { return verificationcompanytext_v; }
            set { verificationcompanytext_v = value; }
        }

        /// <summary>
        /// Gets or sets the verification company.
        /// </summary>
        /// <value>The verification company.</value>
        [DataMember(Name = "verificationCompany")]
        public string VerificationCompany
        {
            get { return verificationcompany_v; }
            set { verificationcompany_v = value; }
        }

        /// <summary>
        /// Gets or sets the verification user text.
        /// </summary>
        /// <value>The verification user text.</value>
        [DataMember(Name = "verificationUserText")]
        public string VerificationUserText
        {
            get { return verificationusertext_v; }
            set { verificationusertext_v = value; }
        }

        /// <summary>
        /// Gets or sets the verification user.
        /// </summary>
        /// <value>The verification user.</value>
        [DataMember(Name = "verificationUser")]
        public string VerificationUser
        {
            get { return verificationuser_v; }
            set { verificationuser_v = value; }
        }

        /// <summary>
        /// Gets or sets the parameterization time stamp text.
        /// </summary>
        /// <value>The parameterization time stamp text.</value>
        [DataMember(Name = "parameterizationTimeStampText")]
        public string ParameterizationTimeStampText
        {
            get { return parameterizationtimestamptext_v; }
            set { parameterizationtimestamptext_v = value; }
        }

        /// <summary>
        /// Gets or sets the parameterization time stamp.
        /// </summary>
        /// <value>The parameterization time stamp.</value>
        [DataMember(Name = "parameterizationTimeStamp")]
        public string ParameterizationTimeStamp
        {
            get { return parameterizationtimestamp_v; }
            set { parameterizationtimestamp_v = value; }
        }

        /// <summary>
        /// Gets or sets the parameterization company text.
        /// </summary>
        /// <value>The parameterization company text.</value>
        [DataMember(Name = "parameterizationCompanyText")]
        public string ParameterizationCompanyText
        {
            get { return parameterizationcompanytext_v; }
            set { parameterizationcompanytext_v = value; }
        }

        /// <summary>
        /// Gets or sets the parameterization company.
        /// </summary>
        /// <value>The parameterization company.</value>
        [DataMember(Name = "parameterizationCompany")]
        public string ParameterizationCompany
        {
            get { return parameterizationcompany_v; }
            set { parameterizationcompany_v = value; }
        }

        /// <summary>
        /// Gets or sets the parameterization user text.
        /// </summary>
        /// <value>The parameterization user text.</value>
        [DataMember(Name = "parameterizationUserText")]
        public string ParameterizationUserText
        {
            get { return parameterizationusertext_v; }
            set { parameterizationusertext_v = value; }
        }

        /// <summary>
        /// Gets or sets the parameterization user.
        /// </summary>
        /// <value>The parameterization user.</value>
        [DataMember(Name = "parameterizationUser")]
        public string ParameterizationUser
        {
            get { return parameterizationuser_v; }
            set { parameterizationuser_v = value; }
        }
    }
}
