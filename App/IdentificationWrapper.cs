/*
 * Exposes the CC_id and WelvoviaCode values of a wrapped IIdentificationStructure as internal
 * read-only properties, reading them from the structure on each access.
 */
namespace App
{
    using GARDEZO.Core.Common.Identification;

    public class IdentificationWrapper
    {
        private readonly IIdentificationStructure structure;

        public IdentificationWrapper(IIdentificationStructure structure)
        {
            this.structure = structure;
        }

        internal ushort CcId
        {
            get { return this.structure.CC_id; }
        }

        internal string WelvoviaCode
        {
            get { return this.structure.WelvoviaCode; }
        }
    }
}
