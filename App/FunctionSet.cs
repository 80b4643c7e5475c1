using GARDEZO.Core.Safety.Container;
using GARDEZO.Core.Safety.Container.Functions;

namespace App
{
    using GARDEZO.Core.Safety.Container;
    using GARDEZO.Core.Safety.Container.Functions;

    /// <summary>
    /// Function configuration block of BlockSize bytes. The position constants are word indexes
    /// times 2, so each one is a byte offset, for example SS1 at 27 * 2 = 54.
    /// </summary>
    public class FunctionSet : ProtocolMessageBase, IContainerData
    {
        internal FunctionSet(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
            this.Global = new GlobalParameters(payload, offset + PositionGlobal, isEncoded);
            this.Sto = new StoFunction(payload, offset + PositionSto, isEncoded);
            this.Ss1 = new SafeStopOne(payload, offset + PositionSs1, isEncoded);
            this.Ss2 = new SafeStopTwo(payload, offset + PositionSs2, isEncoded);
            this.Sos = new RevolutionLimitSettings(payload, offset + PositionSos, isEncoded);
            this.Sbc = new BrakeControl(payload, offset + PositionSbc, isEncoded);
            this.Sqs = new RampSettings(payload, offset + PositionSqs, isEncoded);
            this.Ssr = new SsrFunction(payload, offset + PositionSsr, isEncoded);
            this.Sls = new LogicSelectInputs(payload, offset + PositionSls, isEncoded);
            this.Sdi = new SpeedMonitorInputs(payload, offset + PositionSdi, isEncoded);
            this.Sar = new AccelerationRange(payload, offset + PositionSar, isEncoded);
            this.Ssm = new SsmFunction(payload, offset + PositionSsm, isEncoded);
            this.Sms = new MonitorLimits(payload, offset + PositionSms, isEncoded);
            this.OutputConfig = new OutputSettings(payload, offset + PositionOutput, isEncoded);
        }

        #region Constants

        /// <summary>
        ///   The size of configuration data.
        /// </summary>
        internal const int BlockSize = 234;

        /// <summary>
        ///   The Position where the config data of the global parameters safety parameters are stored.
        /// </summary>
        private const int PositionGlobal = 0;

        /// <summary>
        ///   The Position where the config data of sto are stored.
        /// </summary>
        private const int PositionSto = 25 * 2;

        /// <summary>
        ///   The Position where the config data of ss1 are stored.
        /// </summary>
        private const int PositionSs1 = 27 * 2;

        /// <summary>
        ///   The Position where the config data of ss2 are stored.
        /// </summary>
        private const int PositionSs2 = 33 * 2;

        /// <summary>
        ///   The Position where the config data of sos are stored.
        /// </summary>
        private const int PositionSos = 39 * 2;

        /// <summary>
        ///   The Position where the config data of sbc are stored.
        /// </summary>
        private const int PositionSbc = 41 * 2;

        /// <summary>
        ///   The Position where the config data of sqs are stored.
        /// </summary>
        private const int PositionSqs = 45 * 2;

        /// <summary>
        ///   The Position where the config data of ssr are stored.
        /// </summary>
        private const int PositionSsr = 57 * 2;

        /// <summary>
        ///   The Position where the config data of sls are stored.
        /// </summary>
        private const int PositionSls = 67 * 2;

        /// <summary>
        ///   The Position where the config data of sdi are stored.
        /// </summary>
        private const int PositionSdi = 79 * 2;

        /// <summary>
        ///   The Position where the config data of sar are stored.
        /// </summary>
        private const int PositionSar = 87 * 2;

        /// <summary>
        ///   The Position where the config data of ssm are stored.
        /// </summary>
        private const int PositionSsm = 93 * 2;

        /// <summary>
        ///   The Position where the config data of sms are stored.
        /// </summary>
        private const int PositionSms = 99 * 2;

        /// <summary>
        ///   The Position where the config data of output evaluation are stored.
        /// </summary>
        private const int PositionOutput = 105 * 2;

        #endregion

        #region Local members

        /// <summary>
        /// The function objects are assigned only through the private setters in this class. Until
        /// then the public getters return null.
        /// </summary>
        private IGlobalParameter global;

        private ISTO sto;

        private ISS1 ss1;

        private ISS2 ss2;

        private ISOS sos;

        private ISBC sbc;

        private ISQS sqs;

        private ISSR ssr;

        private ISLS sls;

        private ISDI sdi;

        private ISAR sar;

        private ISSM ssm;

        private ISMS sms;

        private IOutput output;

        #endregion

        #region Properties

        /// <summary>
        /// The global parameters.
        /// </summary>
        public IGlobalParameter Global
        {
            get
            {
                return this.global;
            }

            private set
            {
                this.global = value;
            }
        }

        /// <summary>
        /// The safe torque off configuration.
        /// </summary>
        public ISTO Sto
        {
            get
            {
                return this.sto;
            }

            private set
            {
                this.sto = value;
            }
        }

        /// <summary>
        /// The safe stop 1 configuration.
        /// </summary>
        public ISS1 Ss1
        {
            get
            {
                return this.ss1;
            }
            
            private set
            {
                this.ss1 = value;
            }
        }

        /// <summary>
        /// The safe stop 2 configuration.
        /// </summary>
        public ISS2 Ss2
        {
            get
            {
                return this.ss2;
            }

            private set
            {
                this.ss2 = value;
            }
        }

        /// <summary>
        /// The safe operating stop configuration.
        /// </summary>
        public ISOS Sos
        {
            get
            {
                return this.sos;
            }

            private set
            {
                this.sos = value;
            }
        }

        /// <summary>
        /// The safe brake control configuration.
        /// </summary>
        public ISBC Sbc
        {
            get
            {
                return this.sbc;
            }

            private set
            {
                this.sbc = value;
            }
        }

        /// <summary>
        /// The sqs configuration.
        /// </summary>
        public ISQS Sqs
        {
            get
            {
                return this.sqs;
            }

            private set
            {
                this.sqs = value;
            }
        }

        /// <summary>
        /// The safe speed range configuration.
        /// </summary>
        public ISSR Ssr
        {
            get
            {
                return this.ssr;
            }

            private set
            {
                this.ssr = value;
            }
        }

        /// <summary>
        /// The safe limited speed configuration.
        /// </summary>
        public ISLS Sls
        {
            get
            {
                return this.sls;
            }

            private set
            {
                this.sls = value;
            }
        }

        /// <summary>
        /// The safe direction configuration.
        /// </summary>
        public ISDI Sdi
        {
            get
            {
                return this.sdi;
            }

            private set
            {
                this.sdi = value;
            }
        }

        /// <summary>
        /// The sar configuration.
        /// </summary>
        public ISAR Sar
        {
            get
            {
                return this.sar;
            }

            private set
            {
                this.sar = value;
            }
        }

        /// <summary>
        /// The safe speed monitor configuration.
        /// </summary>
        public ISSM Ssm
        {
            get
            {
                return this.ssm;
            }

            private set
            {
                this.ssm = value;
            }
        }

        /// <summary>
        /// The sms configuration.
        /// </summary>
        public ISMS Sms
        {
            get
            {
                return this.sms;
            }

            private set
            {
                this.sms = value;
            }
        }

        /// <summary>
        /// The output configuration.
        /// </summary>
        public IOutput OutputConfig
        {
            get
            {
                return this.output;
            }

            private set
            {
                this.output = value;
            }
        }
        #endregion
    }
}
