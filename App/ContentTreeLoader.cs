using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GARDEZO.Core.Platform.IO.Compression;

namespace App
{
    /// <summary>
    /// Reads a firmware package into its content tree: each folder of the archive that holds a
    /// manifest (a table file) becomes a package node with that manifest, and each file its
    /// manifest lists becomes a file node of the package. The manifest at the archive's root is
    /// the root folder.
    /// </summary>
    public class ContentTreeLoader
    {
        private const string TableFileStart = "$TABLE";

        public ContentTreeLoader(IArchive archive)
        {
            var nodes = new Dictionary<string, ParameterNode>();
            foreach (string path in archive.GetEntryList().OrderBy(p => p.Count(c => c == '/')))
            {
                byte[] content = archive.GetEntry(path).Content;
                if (content == null || !IsTableFile(content))
                {
                    continue;
                }

                string folder = Folder(path);
                var manifest = new PackageManifest(new TableFile(new MemoryStream(content)));
                var node = new ParameterNode(folder.Length == 0 ? string.Empty : Path.GetFileName(folder.TrimEnd('/')), manifest, false, string.Empty);
                foreach (RowAccessor row in manifest.Files)
                {
                    IArchiveEntry entry = archive.GetEntry(folder + row.Identifier);
                    if (entry == null)
                    {
                        continue;
                    }

                    var file = new ContentFile
                    {
                        Name = row.Identifier,
                        EntryPath = entry.PathInArchive,
                        Data = entry.Content,
                        Category = row.Category,
                        Version = string.Empty,
                        Checksum = string.Empty,
                        Hash = string.Empty,
                        Extension = string.Empty
                    };
                    node.AddChild(file);
                    node.Children2.Add(file);
                }

                ParameterNode parent = ParentOf(nodes, folder);
                if (parent == null)
                {
                    RootFolder = RootFolder ?? node;
                }
                else
                {
                    parent.AddChild(node);
                }

                nodes[folder] = node;
            }

            if (RootFolder == null)
            {
                throw new InvalidDataException("The archive holds no package manifest");
            }
        }

        public ParameterNode RootFolder { get; }

        /// <summary>
        /// The selected packages right under the root.
        /// </summary>
        public List<ParameterNode> GetVisibleChildren()
        {
            return RootFolder.Children.OfType<ParameterNode>().Where(node => node.IsSelected).ToList();
        }

        private static bool IsTableFile(byte[] content)
        {
            string start = Encoding.UTF8.GetString(content, 0, Math.Min(content.Length, 64)).TrimStart('\uFEFF', ' ', '\r', '\n');
            return start.StartsWith(TableFileStart, StringComparison.Ordinal);
        }

        private static string Folder(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? string.Empty : path.Substring(0, slash + 1);
        }

        private static ParameterNode ParentOf(Dictionary<string, ParameterNode> nodes, string folder)
        {
            string parent = folder;
            while (parent.Length > 0)
            {
                parent = Folder(parent.TrimEnd('/'));
                ParameterNode node;
                if (nodes.TryGetValue(parent, out node))
                {
                    return node;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// The manifest syntax the firmware update accepts: the default (first) parser version.
    /// </summary>
    public static class ETransregionResourceNames
    {
        public const PackageManifest.ParserVersion Null = default(PackageManifest.ParserVersion);
    }
}
