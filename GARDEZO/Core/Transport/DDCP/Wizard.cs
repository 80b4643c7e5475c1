namespace GARDEZO.Core.Transport.DDCP
{
    /// <summary>
    /// Status of a wizard start or stop.
    /// </summary>
    public enum WizardStatus
    {
        FileOk
    }
}

namespace GARDEZO.Core.Transport.DDCP.Wizard
{
    /// <summary>
    /// Layout of a wizard screen.
    /// </summary>
    public enum ScreenType
    {
        Overlay,
        OneElementScreen,
        TwoElementScreen
    }
}

namespace GARDEZO.Core.Transport.DDCP.DataModel
{
    /// <summary>
    /// Answer to a command parameter: the dialog state it leaves.
    /// </summary>
    public interface ICommandParameterResponse
    {
        byte DialogState { get; }
    }
}
