/*
 * Keeps localized strings in four in-memory lists inside a ResourceSet: three are addressed by a
 * single key and one by a scope and sub key. Each Add method wraps its arguments in a
 * ResourceEntry and appends it without checking for duplicates. Each Get method scans the matching
 * list from the start and returns the first hit's value, or string.Empty when nothing matches.
 * Clear empties all four lists together, and every method rethrows failures as an Exception whose
 * message is a prefix from EncodedStrings plus the inner message.
 */
using System;
using System.Collections.Generic;

namespace App
{
    /// <summary>
    /// manager class for accessing  the localized string 
    /// </summary>
    public class ResourceSet
    {
        #region Members
        /// <summary>
        /// The first three lists receive two-argument entries, so their Scope and SubKey stay
        /// string.Empty, and entries are searched in the order they were added.
        /// </summary>
        System.Collections.Generic.List<ResourceEntry> primaryEntries = new System.Collections.Generic.List<ResourceEntry>();
        System.Collections.Generic.List<ResourceEntry> secondaryEntries = new System.Collections.Generic.List<ResourceEntry>();
        System.Collections.Generic.List<ResourceEntry> tertiaryEntries = new System.Collections.Generic.List<ResourceEntry>();
        /// <summary>
        /// Receives only three-argument entries, whose Key stays string.Empty; GetContextual is the
        /// only getter that reads this list.
        /// </summary>
        System.Collections.Generic.List<ResourceEntry> contextualEntries = new System.Collections.Generic.List<ResourceEntry>();
        #endregion

        #region Methods
		/// <summary>
        /// Adds a value by key.
        /// </summary>
        /// <param name="key">The id.</param>
        /// <param name="value">The value.</param>
        public void AddPrimary(string key, string value)
        {
            try
            {
                ResourceEntry whelpr = new ResourceEntry(key, value);

                // The entry is appended even if the key is already present, and the later entry is
                // then unreachable because lookups return the first match.
                primaryEntries.Add(whelpr);
            }
            catch (Exception ex)
            {
                throw new Exception(EncodedStrings.DecodeString(76193) + ex.Message);
            }
        }

        /// <summary>
        /// Works the same as AddPrimary but fills tertiaryEntries, which is read back only by
        /// GetTertiary.
        /// </summary>
        public void AddTertiary(string key, string value)
        {
            try
            {
                ResourceEntry whelpr = new ResourceEntry(key, value);

                tertiaryEntries.Add(whelpr);
            }
            catch (Exception ex)
            {
                throw new Exception(EncodedStrings.DecodeString(76193) + ex.Message);
            }
        }
		
        public void AddSecondary(string key, string value)
        {
            try
            {
                ResourceEntry whelpr = new ResourceEntry(key, value);

                secondaryEntries.Add(whelpr);
            }
            catch (Exception ex)
            {
                throw new Exception(EncodedStrings.DecodeString(76193) + ex.Message);
            }
        }
        
        /// <summary>
        /// Adds a value by scope and sub key.
        /// </summary>
        /// <param name="scope">The scope.</param>
        /// <param name="subKey">The sub key.</param>
        /// <param name="value">The value.</param>
        public void AddContextual(string scope, string subKey, string value)
        {
            try
            {
                ResourceEntry whelpr = new ResourceEntry(scope, subKey, value);

                contextualEntries.Add(whelpr);
            }
            catch (Exception ex)
            {
                throw new Exception(EncodedStrings.DecodeString(76193) + ex.Message);
            }
        }
        
        /// <summary>
        /// Gets the by id.
        /// </summary>
        /// <param name="key">The id.</param>
        /// <returns></returns>
        public string GetPrimary(string key)
        {
            try
            {
                foreach (var wrapper in primaryEntries)
                {
                    // string.Equals(object) compares ordinally and case-sensitively, so "Title"
                    // does not match "title". A null key argument simply matches nothing, but an
                    // entry stored with a null key throws here and is rethrown by the catch.
                    if (wrapper.Key.Equals(key))
                        return wrapper.Value;
                }

                // A missing key and a key stored with an empty value both give string.Empty, so
                // callers cannot tell them apart.
                return string.Empty;
            }
            catch (Exception ex)
            {
                // The requested key is placed in the message between two prefix strings, ahead of
                // the inner message.
                throw new Exception(EncodedStrings.DecodeString(76276) + key + EncodedStrings.DecodeString(24937) + ex.Message);
            }
        }

        public string GetTertiary(string key)
        {
            try
            {
                foreach (var wrapper in tertiaryEntries)
                {
                    if (wrapper.Key.Equals(key))
                        return wrapper.Value;
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                throw new Exception(EncodedStrings.DecodeString(76276) + key + EncodedStrings.DecodeString(24937) + ex.Message);
            }
        }
		
        public string GetSecondary(string key)
        {
            try
            {
                foreach (var wrapper in secondaryEntries)
                {
                    if (wrapper.Key.Equals(key))
                        return wrapper.Value;
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                throw new Exception(EncodedStrings.DecodeString(76349) + key + EncodedStrings.DecodeString(24937) + ex.Message);
            }
        }
        
        /// <summary>
        /// Gets the by scope+sub key.
        /// </summary>
        /// <param name="scope">The scope.</param>
        /// <param name="subKey">The sub key.</param>
        /// <returns></returns>
        public string GetContextual(string scope, string subKey)
        {
            try
            {
                foreach (var wrapper in contextualEntries)
                {
                    // Scope is compared first and SubKey only within a matching scope, so for
                    // scope "menu" and sub key "open" an entry ("menu", "close") is skipped.
                    if (wrapper.Scope.Equals(scope))
                    {
                        if (wrapper.SubKey.Equals(subKey))
                            return wrapper.Value;
                    }
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                throw new Exception(EncodedStrings.DecodeString(76412) + scope + EncodedStrings.DecodeString(76475) + subKey + EncodedStrings.DecodeString(24937) + ex.Message);
            }
        }
        
        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            try
            {
                primaryEntries.Clear();
                tertiaryEntries.Clear();
                secondaryEntries.Clear();
                contextualEntries.Clear();
            }
            catch (Exception ex)
            {
                throw new System.Exception(EncodedStrings.DecodeString(76484) + ex.Message);
            }
        }
        #endregion 
    }

    /// <summary>
    /// Holds one stored string. The two-argument constructor fills Key and Value, and the
    /// three-argument one fills Scope, SubKey and Value; any field left unset keeps its
    /// string.Empty initializer, and no member changes the fields after construction.
    /// </summary>
    internal class ResourceEntry
    {
        public ResourceEntry(string scope, string subKey, string value)
        {
            this.scope = scope;
            this.subKey = subKey;
            this.value = value;
        }

        public ResourceEntry(string key, string value)
        {
            this.key = key;
            this.value = value;
        }
        
        public string Key
        {
            get { return key; }
        }

        public string Scope
        {
            get { return scope; }
        }

        public string SubKey
        {
            get { return subKey; }
        }

        public string Value
        {
            get { return value; }
        }

        /// <summary>
        /// The string.Empty initializers mean the getters return null only when a caller passed
        /// null.
        /// </summary>
        private string scope = string.Empty;

        private string subKey = string.Empty;

        private string value = string.Empty;

        private string key = string.Empty;
    }
}
