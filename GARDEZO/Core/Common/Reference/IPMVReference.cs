namespace GARDEZO.Core.Common.Reference
{
    /// <summary>
    /// Reference addressing parameter/monitoring/supervision signal of power unit (SLAT).
    /// </summary>
    public interface IPMVReference
    {
        /// <summary>
        /// Power unit, module and variable are each one byte.
        /// </summary>
        byte PowerUnitNumber { get; }
        byte PowerUnitModule { get; }
        byte PowerUnitVariable { get; }
    }
}
