namespace ServiceHandlers
{
    public interface ICommissioningReportPrinter
    {
        /// <summary>
        /// Returns false when the report could not be printed.
        /// </summary>
        bool Print(CommissioningReport2 report);
    }
}
