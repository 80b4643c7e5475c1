/*
 * Serializable record of eight members: identifier and language strings, group and subgroup
 * strings, a hide_group_title flag, a disable_when list and a type string. Each is a plain
 * property over a private field, with no validation or defaults. The Order values fix the sequence
 * in which the serializer writes the members, from id first to type last.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.Base
{
    [DataContract]
    public class SafetyFunctionParameterStructureBase
    {
        private string _id;

        /// <summary>
        /// Order values rise in declaration order, so members are written as id, language_id,
        /// group, hide_group_title, subgroup, subgroup_class, disable_when, type. A derived
        /// contract's own members are written after these base members.
        /// </summary>
        [DataMember(Name = "id", Order = 1)]
        public string Id
        {
            get { return this._id; }
            set { this._id = value; }
        }
        
        private string _languageId;

        [DataMember(Name = "language_id", Order = 2)]
        public string LanguageId
        {
            get { return this._languageId; }
            set { this._languageId = value; }
        }      
        
        private string _group;

        [DataMember(Name = "group", Order = 3)]
        public string Group
        {
            get { return this._group; }
            set { this._group = value; }
        }        
        
        private bool _hideGroupTitle;

        /// <summary>
        /// A non-nullable bool, so an absent hide_group_title key reads as false.
        /// </summary>
        [DataMember(Name = "hide_group_title", Order = 4)]
        public bool HideGroupTitle
        { 
            get { return this._hideGroupTitle; }
            set { this._hideGroupTitle = value; }
        }  
        
        private string _subgroup;

        [DataMember(Name = "subgroup", Order = 5)]
        public string Subgroup
        {
            get { return this._subgroup; }
            set { this._subgroup = value; }
        }       
        
        private string _subgroupClass;

        [DataMember(Name = "subgroup_class", Order = 6)]
        public string SubgroupClass
        {
            get { return this._subgroupClass; }
            set { this._subgroupClass = value; }
        }       
        
        /// <summary>
        /// No list is created here, so DisableWhen stays null unless it is assigned or present in
        /// the input, and code iterating it must handle null.
        /// </summary>
        private List<string> _disableWhen;

        [DataMember(Name = "disable_when", Order = 7)]
        public List<string> DisableWhen
        {
            get { return this._disableWhen; }
            set { this._disableWhen = value; }
        }        

        private string _parametertype;

        /// <summary>
        /// The property Parametertype is serialized under the key type; renaming the property
        /// leaves the wire name unchanged, while changing Name breaks readers of the old key.
        /// </summary>
        [DataMember(Name = "type", Order = 9)]
        public string Parametertype
        {
            get { return this._parametertype; }
            set { this._parametertype = value; }
        }        
    }
}
