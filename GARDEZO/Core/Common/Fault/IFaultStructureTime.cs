namespace GARDEZO.Core.Common.Fault
{
    public interface IFaultStructureTime
    {
        // Total operating time counter, value of this shall be sum of seconds :
        // (TIME.year*365+TIME.day)*24*3600 + TIME.hour*3600+TIME.min*60+TIME.sec

        ushort Year { get; set; }
        /// <summary>
        /// Example: Year 1, Day 2, Hour 3, Minute 4, Second 5 gives (365+2)*86400 + 10800 + 240 + 5
        /// = 31,719,845 seconds.
        /// </summary>
        ushort Day { get; set; }
        ushort Hour { get; set; }
        ushort Minute { get; set; }
        ushort Second { get; set; }
    }
}
