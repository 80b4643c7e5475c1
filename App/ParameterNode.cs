/*
 * Models one parameter entry in a content tree. The constructor stores the name, manifest and lock
 * flag, then parses a comma-separated options string into fixed flags and an optional integer
 * index. Option markers are found by substring search on the upper-cased options text, so their
 * order in the string doesn't matter. AddChild makes this node the parent of each child it adds.
 * The position properties walk the parent's children and count only ParameterNode entries.
 */
using System.Collections.Generic;
namespace App
{
    public class ParameterNode : ContentNode
    {
        #region fields
        private PackageManifest info;
        private bool isLocked;
        private bool isActive;
        private bool isIndexed;
        private bool isSuffixed;
        /// <summary>
        /// Zero unless the options hold an index that parses; a failed parse also leaves it zero,
        /// because TryParse writes zero on failure.
        /// </summary>
        private int index;
        private bool uiGroup;
        private bool isSelected;
        private TableFile infoFile;
        #endregion fields

        #region private variables

        /// <summary>
        /// Exposed through Children2 and separate from the inherited child list that AddChild
        /// fills.
        /// </summary>
        private List<ContentFile> contentFiles =
            new List<ContentFile>();

        /// <summary>
        /// Both start true and are cleared only by their option markers in ParseOptions.
        /// </summary>
        private bool isEditable = true;
        private bool isExportable = true;

        #endregion private variables

        /// <summary>
        /// isLocked has no setter, so the value given here is final. Options must not be null,
        /// since ParseOptions calls ToUpper on them.
        /// </summary>
        public ParameterNode(string name,
            PackageManifest info, bool isLocked,
            string options)
        {
            Name = name;
            Info = info;
            IsSelected = true;
            this.isLocked = isLocked;
            ParseOptions(options);
        }

        private static readonly string IndexPrefix =
            EncodedStrings.DecodeString(64580);

        /// <summary>
        /// Each flag changes only when its marker is found, so an empty options string keeps every
        /// field default.
        /// </summary>
        private void ParseOptions(string options)
        {
            if (options.ToUpper()
                .Contains(EncodedStrings.DecodeString(64531)))
            {
                isEditable = false;
            }

            if (options.ToUpper()
                .Contains(EncodedStrings.DecodeString(64550)))
            {
                isActive = true;
            }

            if (options.ToUpper()
                .Contains(EncodedStrings.DecodeString(64563)))
            {
                isExportable = false;
            }

            if (options.ToUpper()
                .Contains(EncodedStrings.DecodeString(45729)))
            {
                UiGroup = true;
            }

            // The index comes from the first comma-separated part that holds the prefix. For a
            // part made of the prefix followed by 12, indexText becomes 12 and index is 12. A
            // space left in front of the number still parses, because TryParse accepts surrounding
            // whitespace.
            if (options.ToUpper().Contains(IndexPrefix))
            {
                foreach (var part in
                    options.Split(new char[] {','}))
                {
                    if (part.ToUpper().Contains(IndexPrefix))
                    {
                        string indexText =
                            part.ToUpper().Replace(IndexPrefix, "");
                        isIndexed = true;
                        // A suffix marker in the same part is stripped before parsing and recorded
                        // in isSuffixed, so prefix, number and suffix can share one part.
                        if (indexText.ToUpper()
                            .Contains(EncodedStrings.DecodeString(34232)))
                        {
                            indexText =
                                indexText.ToUpper().Replace(
                                    EncodedStrings.DecodeString(34232), "");
                            isSuffixed = true;
                        }

                        if (int.TryParse(indexText, out index))
                        {
                            break;
                        }

                        // If the remaining text isn't an integer, both flags are cleared and
                        // parsing stops, so later parts are never tried.
                        isIndexed = false;
                        isSuffixed = false;
                        return;
                    }
                }
            }
        }

        #region public methods

        /// <summary>
        /// The parent link is set before the add, so the child's sibling properties can reach this
        /// node.
        /// </summary>
        public override void AddChild(ContentNode child)
        {
            child.Parent = this;
            childList.Add(child);
        }

        #region private methods

        /// <summary>
        /// Scans the inherited Children, not Children2, and stops at the first ContentFile.
        /// </summary>
        private bool ContainsContentFile()
        {
            foreach (var node in Children)
            {
                if (node is ContentFile)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion private methods

        #endregion public methods

        #region properties

        /// <summary>
        /// Returns 0 when Info is null or PackageName isn't an integer. For example, "7" gives 7
        /// and "7a" gives 0.
        /// </summary>
        public int NumericValue
        {
            get
            {
                int value = 0;
                if (Info != null)
                {
                    bool parsed = int.TryParse(Info.PackageName,
                        out value);
                }

                return value;
            }
        }

        public bool HasGroup
        {
            get { return ContainsContentFile(); }
        }

        public PackageManifest Info
        {
            get { return info; }
            set { info = value; }
        }

        public List<ContentFile> Children2
        {
            get { return contentFiles; }
            set { contentFiles = value; }
        }

        public bool IsLocked
        {
            get { return isLocked; }
        }

        public bool IsActive
        {
            get { return isActive; }
        }

        public bool IsEditable
        {
            get { return isEditable; }
        }

        public bool IsIndexed
        {
            get { return isIndexed; }
        }

        public bool IsSuffixed
        {
            get { return isSuffixed; }
        }

        public int Index
        {
            get { return index; }
        }

        public bool IsExportable
        {
            get { return isExportable; }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }

        public bool UiGroup
        {
            get { return uiGroup; }
            private set { uiGroup = value; }
        }

        /// <summary>
        /// One-based position among the parent's ParameterNode children, counted up to and
        /// including this node. With children [ParameterNode A, ContentFile F, this] the result is
        /// 2. Without a parent it is 0.
        /// </summary>
        public int SiblingIndex
        {
            get
            {
                int count = 0;
                if (Parent != null)
                {
                    foreach (var sibling in Parent.Children)
                    {
                        if (sibling is ParameterNode)
                        {
                            count++;

                            if (sibling == this)
                            {
                                break;
                            }
                        }
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Each ParameterNode sibling overwrites the flag, so only the last one seen decides the
        /// result. The flag is also true without a parent.
        /// </summary>
        public bool IsLastSibling
        {
            get
            {
                bool isLast = true;
                if (Parent != null)
                {
                    foreach (var sibling in Parent.Children)
                    {
                        if (sibling is ParameterNode)
                        {
                            if (sibling == this)
                            {
                                isLast = true;
                            }
                            else
                            {
                                isLast = false;
                            }
                        }
                    }
                }

                return isLast;
            }
        }

        public TableFile Infofile
        {
            get { return infoFile; }
            set { infoFile = value; }
        }

        #endregion properties
    }
}
