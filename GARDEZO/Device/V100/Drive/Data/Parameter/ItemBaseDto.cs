/*
 * Empty abstract root of the item DTOs; it adds nothing to the inherited Module, Table and Row.
 */
namespace GARDEZO.Device.V100.Drive.Data.Parameter
{
    [System.Serializable]
    public abstract class ItemBaseDto : MtrDto { }
}
