/*
 * Outcome of starting or stopping a wizard: Ok, a WizardStatus code, and optional text and help.
 */
using GARDEZO.Core.Transport.DDCP;

namespace GARDEZO.Core.Drive.Wizard
{
    public interface IWizardStartStopResult
    {
        bool Ok { get; }
        WizardStatus ErrorCode { get; }

        ushort? TextId { get; }
        string Text { get; }
        ushort? HelpId { get; }
        string Help { get; }
    }
}
