/*
 * Carries the outcome of a wizard start or stop. The success flag is fixed at construction, while
 * the error code and the text and help ids and strings can be set afterwards only from within the
 * assembly.
 */
using GARDEZO.Core.Drive.Wizard;
using GARDEZO.Core.Transport.DDCP;

namespace App
{
    public class StartStopResult : IWizardStartStopResult
    {
        private readonly bool _ok;

        public StartStopResult(bool ok)
        {
            _ok = ok;
        }

        public bool Ok => _ok;
       
        public WizardStatus ErrorCode { get; internal set; }

        public ushort? TextId { get; internal set; }

        public string Text { get; internal set; }

        public ushort? HelpId { get; internal set; }

        public string Help { get; internal set; }
    }
}
