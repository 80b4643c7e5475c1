/*
 * Calendar time of a fault. Year and Millisecond are ushort because values such as 999 ms exceed a
 * byte's 255.
 */
namespace GARDEZO.Core.Common.Fault
{
    public interface IFaultStructureDate
    {
        // The date the fault occurs
        ushort Year { get; set; }
        byte Month { get; set; }
        byte Day { get; set; }
        byte Hour { get; set; }
        byte Minute { get; set; }
        byte Second { get; set; }
        ushort Millisecond { get; set; }
        byte Reserved { get; set; }
    }
}
