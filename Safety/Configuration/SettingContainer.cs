/*
 * Exposes each of the four ushort group words in the container's Sfunc.OutputConfig as an
 * EnumFlagCollection, one class per group. Each class reads and writes its word directly through
 * the Flags property. Changes land in the container at once, and the classes keep no copy.
 */
using GARDEZO.Core.Safety;

namespace Safety.Configuration
{
    internal class Group3OutputConfig : EnumFlagCollection
    {
        private readonly IConfigurationDataContainer container;
        public Group3OutputConfig(IConfigurationDataContainer dataContainer)
        {
            container = dataContainer;
        }
        /// <summary>
        /// Every flag change made through the base collection is stored straight into Group3, and
        /// the other groups are untouched.
        /// </summary>
        protected override ushort Flags
        {
            get { return container.Sfunc.OutputConfig.Group3; }
            set { container.Sfunc.OutputConfig.Group3 = value; }
        }

        /// <summary>
        /// Reading Count throws NotSupportedException in all four group classes.
        /// </summary>
        public override int Count { get { throw new System.NotSupportedException(); } }

        /// <summary>
        /// Writes 0 to this group word only. For example, Group3 becomes 0 while Group1, Group2 and
        /// Group4 keep their bits.
        /// </summary>
        public override void Clear()
        {
            container.Sfunc.OutputConfig.Group3 = 0;
        }
    }

    internal class Group4OutputConfig : EnumFlagCollection
    {
        private readonly IConfigurationDataContainer container;
        public Group4OutputConfig(IConfigurationDataContainer dataContainer)
        {
            container = dataContainer;
        }
        protected override ushort Flags
        {
            get { return container.Sfunc.OutputConfig.Group4; }
            set { container.Sfunc.OutputConfig.Group4 = value; }
        }

        public override int Count { get { throw new System.NotSupportedException(); } }

        public override void Clear()
        {
            container.Sfunc.OutputConfig.Group4 = 0;
        }
    }

    public class Group2OutputConfig : EnumFlagCollection
    {
        private readonly IConfigurationDataContainer container;
        public Group2OutputConfig(IConfigurationDataContainer dataContainer)
        {
            container = dataContainer;
        }
        protected override ushort Flags
        {
            get { return container.Sfunc.OutputConfig.Group2; }
            set { container.Sfunc.OutputConfig.Group2 = value; }
        }

        public override int Count { get { throw new System.NotSupportedException(); } }

        public override void Clear()
        {
            container.Sfunc.OutputConfig.Group2 = 0;
        }
    }

    public class Group1OutputConfig : EnumFlagCollection
    {
        private readonly IConfigurationDataContainer container;
        /// <summary>
        /// Unlike the other groups, this constructor is internal, so only code in the same assembly
        /// can create a Group1OutputConfig.
        /// </summary>
        internal Group1OutputConfig(IConfigurationDataContainer dataContainer)
        {
            container = dataContainer;
        }
        protected override ushort Flags
        {
            get { return container.Sfunc.OutputConfig.Group1; }
            set { container.Sfunc.OutputConfig.Group1 = value; }
        }

        public override int Count { get { throw new System.NotSupportedException(); } }

        /// <summary>
        /// As in the other groups, only this group's word, Group1, is zeroed.
        /// </summary>
        public override void Clear()
        {
            container.Sfunc.OutputConfig.Group1 = 0;
        }
    }
}
