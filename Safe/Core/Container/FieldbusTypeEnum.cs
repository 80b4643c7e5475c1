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
        // Names with values of their own, after the fieldbuses above.
        ModbusTcpSlave = 4,
        Profisafe1Port = 5,
    }
}
