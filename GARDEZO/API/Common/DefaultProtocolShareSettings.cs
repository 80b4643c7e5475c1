/*
 * Holds inbound and outbound port numbers as plain read-write integers. Both start at 0, and
 * nothing checks their range, so negative values or values above 65535 are stored as given.
 */
namespace GARDEZO.API.Common
{
    using GARDEZO.Core.Common.Communication;

    public class DefaultProtocolShareSettings : IProtocolShareSettings
    {
        private int pPortIn;

        private int pPortOut;

        public DefaultProtocolShareSettings()
        {
        }

        public int PortIn
        {
            get
            {
                return this.pPortIn;
            }

            set
            {
                this.pPortIn = value;
            }
        }

        public int PortOut
        {
            get
            {
                return this.pPortOut;
            }

            set
            {
                this.pPortOut = value;
            }
        }
    }
}
