namespace GARDEZO.Core.Drive.Wizard
{
    /// <summary>
    /// Value of a wizard parameter; null when it could not be read.
    /// </summary>
    public interface IWizardParameterValue
    {
        int? Value { get; }
    }
}
