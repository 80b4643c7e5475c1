/*
 * Fc reference with a settable flag for addressing all indices.
 */
namespace GARDEZO.Core.Common.Reference
{
    public interface IDdcpReference : IFcReference
    {
        bool AllIndices { get; set; }
    }
}
