/*
 * A document with a revision number and a body.
 */
namespace App.SafetyConfig
{
	public interface IDocument
	{
		int Revision { get; }
		IDocumentBody Body { get; }
	}
}
