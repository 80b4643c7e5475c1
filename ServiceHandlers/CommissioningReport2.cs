namespace ServiceHandlers
{
    /// <summary>
    /// A commissioning report as the page renders it.
    /// </summary>
    public class CommissioningReport2
    {
        public string Html { get; set; }
    }
}
