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
    }
}
