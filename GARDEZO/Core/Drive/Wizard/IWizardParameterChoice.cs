/*
 * One selectable wizard parameter choice; TextId is nullable, so a choice may carry no text id.
 */
namespace GARDEZO.Core.Drive.Wizard
{
    public interface IWizardParameterChoice
    {
        int Value { get; }
        ushort? TextId { get; }
        string Text { get; }
    }
}
