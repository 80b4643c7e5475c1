/*
 * Makes the Group8 word in the container's Sfunc.OutputConfig serve as an EnumFlagCollection's
 * 16-bit flags; each Flags read or write goes straight to the container, keeping no copy.
 */
namespace Safety.Configuration
{
    using System;

    internal class Group8Adapter : EnumFlagCollection
    {
        private readonly GARDEZO.Core.Safety.IConfigurationDataContainer dataContainer;

        public Group8Adapter(GARDEZO.Core.Safety.IConfigurationDataContainer dataContainer)
        {
            this.dataContainer = dataContainer;
        }

        protected override ushort Flags
        {
            get
            {
                return this.dataContainer.Sfunc.OutputConfig.Group8;
            }
            set
            {
                this.dataContainer.Sfunc.OutputConfig.Group8 = value;
            }
        }

        public override void Clear()
        {
            // Zeroes the whole word in one write, the same result as setting Flags to 0.
            this.dataContainer.Sfunc.OutputConfig.Group8 = 0;
        }

        public override int Count
        {
            get
            {
                throw new NotSupportedException();
            }
        }
    }
}
