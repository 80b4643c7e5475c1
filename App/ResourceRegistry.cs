using System.Collections.Generic;

namespace App
{
    /// <summary>
    /// Holds the resource sets registered for each culture and a dictionary of indexed messages
    /// </summary>
    public static class ResourceRegistry
    {
        #region Members
        private const string DefaultKey = "0001";
        private static Dictionary<string, ResourceSet> primarySets = new Dictionary<string, ResourceSet>();
        private static Dictionary<string, ResourceSet> secondarySets = new Dictionary<string, ResourceSet>();
        private static Dictionary<int, string> indexedMessages = new Dictionary<int, string>();
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the active resource set.
        /// </summary>
        public static ResourceSet ActiveSet
        {
            get
            {
                // Primary sets are searched before secondary sets for the active culture key.
                if (primarySets.ContainsKey(EncodedStrings.DecodeString(76184)))
                    return primarySets[EncodedStrings.DecodeString(76184)];
                else if (secondarySets.ContainsKey(EncodedStrings.DecodeString(76184)))
                    return secondarySets[EncodedStrings.DecodeString(76184)];
                
                // When nothing is registered, a new empty set is returned on every call. Entries
                // added to it are not kept in the registry.
                return new ResourceSet();
            }
        }

        /// <summary>
        /// Gets the default string of the active set.
        /// </summary>
        /// <value>The default string.</value>
        public static string DefaultString
        {
            get
            {
                // The lookup returns an empty string when the active set has no such scope and
                // sub-key pair.
                return ActiveSet.GetContextual(EncodedStrings.DecodeString(679), EncodedStrings.DecodeString(679));
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the indexed messages.
        /// </summary>
        /// <param name="messages">The messages.</param>
        public static void SetIndexedMessages(Dictionary<int, string> messages)
        {
            // Keeps a reference to the caller's dictionary, so later changes the caller makes to
            // it are seen here.
            indexedMessages = messages;
        }

        /// <summary>
        /// Gets the indexed message.
        /// </summary>
        /// <param name="key">The id.</param>
        /// <returns></returns>
        public static string GetIndexedMessage(int key)
        {
            if (indexedMessages.ContainsKey(key))
                return indexedMessages[key];
            // An unknown index yields an empty string, not an exception.
            return string.Empty;
        }

        /// <summary>
        /// Registers the sets of a culture.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <param name="primary">The primary set.</param>
        /// <param name="secondary">The secondary set.</param>
        public static void Register(string culture, ResourceSet primary, ResourceSet secondary)
        {
            // The first registration for a culture wins. Later calls for the same culture leave
            // the existing sets in place.
            if (!primarySets.ContainsKey(culture))
                primarySets.Add(culture, primary);
            if (!secondarySets.ContainsKey(culture))
                secondarySets.Add(culture, secondary);
        }

        /// <summary>
        /// Finds the set of a culture.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public static ResourceSet Find(string culture)
        {
            // A null culture, or one that is not registered, falls back to ActiveSet.
            if (culture != null)
            {
                if (primarySets.ContainsKey(culture))
                    return primarySets[culture];
                else if (secondarySets.ContainsKey(culture))
                    return secondarySets[culture];
            }
            return ActiveSet;
        }

        /// <summary>
        /// Clears the registered sets.
        /// </summary>
        public static void Reset()
        {
            // Only the culture sets are cleared. The indexed messages set through
            // SetIndexedMessages remain.
            secondarySets.Clear();
            primarySets.Clear();
        }

		    #endregion

    }
}
