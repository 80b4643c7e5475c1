namespace Safe.Core.Container
{
    /// <summary>
    /// Notused is member zero, so an uninitialised field reads as Notused.
    /// </summary>
    public enum FieldbusTypeEnum
    {
        Notused,
        Profibus,
        Profinet,
        EtherCat,
        // Names that no evidence ties to a value above.
        ModbusTcpSlave = 4,
        Profisafe1Port = 5,
    }
}
