/*
 * Data contract for one check: a disable_when list of strings, a script string under
 * plausibilityCheckJs, an error text under errorText and an array of related parameter names. The
 * Order values make the serializer write them in that sequence.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.GetFunctionCatalog
{
    [DataContract]
    public class PlausibilityCheck
    {
        private List<string> _disableWhen;

        [DataMember(Name = "disable_when", Order = 1)]
        public List<string> DisableWhen
        {
            get { return this._disableWhen; }
            set { this._disableWhen = value; }
        }
        
        /// <summary>
        /// Held as plain text; this class neither parses nor runs the script.
        /// </summary>
        private string _plausibilityJavaScript;

        [DataMember(Name = "plausibilityCheckJs", Order = 2)]
        public string PlausibilityJavaScript
        {
            get { return this._plausibilityJavaScript; }
            set { this._plausibilityJavaScript = value; }
        }
        
        private string _error;
        
        [DataMember(Name = "errorText", Order = 3)]
        public string Error
        {
            get { return this._error; }
            set { this._error = value; }
        }
        
        /// <summary>
        /// An array rather than a list, so its length is fixed once assigned; it stays null until
        /// set.
        /// </summary>
        private string[] _relatedParameters;

        [DataMember(Name = "relatedParameters", Order = 4)]
        public string[] RelatedParameters
        {
            get { return this._relatedParameters; }
            set { this._relatedParameters = value; }
        }
        

    }
}
