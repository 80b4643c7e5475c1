/*
 * Steps through a device wizard: start or stop it, describe the current page, move between screens
 * by key presses, and read or change numbered page parameters.
 */
using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.Control;

namespace GARDEZO.Core.Drive.Wizard
{
    public interface IWizardService
    {
        IWizardStartStopResult StartWizard();
        IWizardStartStopResult StopWizard();

        IWizardPageDescriptionResult DescribeWizardPage();
        
        /// <summary>
        /// Without an argument, the key sent is Keys.OkKeyboardBit.
        /// </summary>
        KeyPressStatus ChangeWizardScreen(Keys keysPressed = Keys.OkKeyboardBit);
        KeyPressStatus NextWizardScreen();
        KeyPressStatus PreviousWizardScreen();
          
        IWizardParameterValue ChangeWizardParameterValue(int value, byte wizardParameterNumber = 1, ushort? activeIndex = null);
        IWizardParameterValue ReadWizardParameterValue(byte wizardParameterNumber = 1, ushort? activeIndex = null);
    }
}
