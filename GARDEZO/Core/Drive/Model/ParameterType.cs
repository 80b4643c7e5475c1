namespace GARDEZO.Core.Drive.Model
{
    /// <summary>
    /// Member order differs from MenuItemType, so casting one enum to the other maps names wrongly.
    /// </summary>
    public enum ParameterType
    {
        Parameter,
        SystemParameter,
        OptionBoardParameter,
        ButtonParameter,
        ReferenceParameter /* reference that is no real parameter */
    }
}
