/*
 * Time counter in parts; hours, minutes and seconds fit bytes, years and days need ushort.
 */
namespace GARDEZO.Core.Common.Variable
{
    public interface ITimeCounterVariable
    {
        ushort Years { get; set; }
        ushort Days { get; set; }
        byte Hours { get; set; }
        byte Minutes { get; set; }
        byte Seconds { get; set; }
    }
}
