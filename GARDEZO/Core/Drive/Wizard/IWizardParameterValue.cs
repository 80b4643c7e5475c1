/*
 * Result of reading or writing one wizard parameter: an Ok flag and a nullable value.
 */
namespace GARDEZO.Core.Drive.Wizard
{
    public interface IWizardParameterValue
    {
        bool Ok { get; }
        int? Value { get; }
    }
}
