using System.Collections.Generic;

namespace App
{
    /// <summary>
    /// A node of a firmware package's content tree: a folder (package) or a file, with its parent
    /// and children.
    /// </summary>
    public abstract class ContentNode
    {
        protected readonly List<ContentNode> childList = new List<ContentNode>();

        public string Name { get; set; }

        public ContentNode Parent { get; set; }

        public IList<ContentNode> Children
        {
            get { return childList; }
        }

        public virtual void AddChild(ContentNode child)
        {
            child.Parent = this;
            childList.Add(child);
        }
    }

    /// <summary>
    /// A file of a firmware package with what its manifest row says about it: the action it is
    /// given to (Category), the hooks run before and after (Version, Checksum), its key (Hash).
    /// </summary>
    public class ContentFile : ContentNode
    {
        public string EntryPath { get; set; }

        public byte[] Data { get; set; }

        public string Category { get; set; }

        public string Version { get; set; }

        public string Checksum { get; set; }

        public string Hash { get; set; }

        public string Extension { get; set; }
    }
}
