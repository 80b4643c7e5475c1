/*
 * Opens, creates and saves documents, either by file path or through an in-memory stream.
 */
using System.IO;

namespace App.SafetyConfig
{
	public interface IDocumentStore
	{
		IDocument Open(string path);
		IDocument Open(Stream stream);
		IDocument CreateDocument();
		void Save(string path, IDocument document);
		MemoryStream Save(IDocument document);
	}
}
