/*
 * Snapshot of the current wizard page: whether the wizard is running, the screen type, and text
 * and help as strings and nullable text ids. It also holds a mini-wizard flag, the command
 * response and the page parameters.
 */
using System.Collections.Generic;
using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.DataModel;
using GARDEZO.Core.Transport.DDCP.Wizard;

namespace GARDEZO.Core.Drive.Wizard
{
    public interface IWizardPageDescriptionResult
    {
        bool IsRunning { get; }

        ScreenType? ScreenType { get; }

        string Text { get; }
        ushort? TextId { get; }
        string Help { get; }
        ushort? HelpId { get; }

        bool IsMiniWizard { get; }

        ICommandParameterResponse CommandParameterResponse { get; }
        IList<IWizardParameter> Parameters { get; }
    }
}
