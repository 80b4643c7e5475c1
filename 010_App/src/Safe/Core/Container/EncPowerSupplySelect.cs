namespace Safe.Core.Container
{
    /// <summary>
    /// Implicit values follow declaration order, so V0 is zero and each later voltage is one
    /// higher.
    /// </summary>
    public enum EncPowerSupplySelect
    {
        V0,
        V5,
        V12,
        V15,
        V24,
        // Other names: SupplyNV names the voltage; a disconnected supply gives 0 V.
        Supply0V = V0,
        Supply5V = V5,
        Supply12V = V12,
        Supply15V = V15,
        Supply24V = V24,
        EncDisconnected = V0,
    }
}
