/*
 * Lets an ordinary list of fault elements act both as a fault element and as a named collection,
 * with lookup by element name. Name lookups scan the list in order.
 */
namespace App
{
    using GARDEZO.Core.Common.Fault;
    using System.Collections.Generic;

    public class FaultElementList : List<IFaultElement>, IFaultElement, GARDEZO.Core.Platform.Data.Collection.ICollection<IFaultElement>
    {
        private readonly string collectionName;
        private readonly string value;
        private readonly string elementName;

        public FaultElementList()
        {
        }

        /// <summary>
        /// The collection name and the fault-element name are read from separate fields, so the two
        /// views of this list can report different names.
        /// </summary>
        string GARDEZO.Core.Platform.Data.Collection.ICollection<IFaultElement>.Name => collectionName;

        public string Value => value;

        string IFaultElement.Name => elementName;

        public IFaultElement this[string name]
        {
            get
            {
                // Find returns the first element whose Name equals name by ordinal string
                // comparison, or null if none matches. Later duplicates are never returned.
                return Find(element => element.Name == name);
            }
        }

        public bool Contains(string name)
        {
            // Uses the same match test as the string indexer, so a true result means the indexer
            // returns a non-null element.
            return Exists(element => element.Name == name);
        }
    }
}
