/*
 * Read-only description of an application: name, type and id, several revision numbers, a library
 * field, author, date and comment.
 */
namespace GARDEZO.Core.Common.Identification
{
    public interface IApplicationInfoStructure
    {
        string Name { get; }
        ushort Type { get; }
        string Id { get; }
        ushort Parameter_Revision { get; }
        ushort Application_Revision { get; }
        ushort FwVars_Version { get; }
        byte FwVars_Revision { get; }
        ushort FU_FB_Library { get; }
        string Author_String { get; }
        string Date { get; }
        string Comment_String { get; }
    }
}
