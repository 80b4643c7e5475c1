/*
 * Recursive tree node holding a languageId string, a value string, a valueIsLanguageId flag and a
 * Children list of further nodes. A whole hierarchy therefore serializes as nested objects.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class DriveInfoNode
    {

        private string _languageid;

        [DataMember(Name = "languageId")]
        public string LanguageId
        {
            get { return this._languageid; }
            set { this._languageid = value; }
        }

        private string _value;

        [DataMember(Name = "value")]
        public string Value
        {
            get { return this._value; }
            set { this._value = value; }
        }

        private bool _valueIsLanguageId;

        [DataMember(Name = "valueIsLanguageId")]
        public bool ValueIsLanguageId
        {
            get { return this._valueIsLanguageId; }
            set { this._valueIsLanguageId = value; }
        }

        /// <summary>
        /// Not initialized here, so a leaf may have Children null rather than empty, and walking
        /// the tree needs a null check at each level.
        /// </summary>
        private List<DriveInfoNode> _children;

        [DataMember(Name = "children")]
        public List<DriveInfoNode> Children
        {
            get { return this._children; }
            set { this._children = value; }
        }
    }
}
