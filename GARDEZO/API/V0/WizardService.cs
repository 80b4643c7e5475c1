using GARDEZO.API.Common.Mapping;
using GARDEZO.Core.Drive.Wizard;
using GARDEZO.Core.Transport.DDCP.Control;

namespace GARDEZO.API.V0
{
    /// <summary>
    /// Every member forwards to the wrapped wizard service and returns its result unchanged, so
    /// this wrapper keeps no wizard state.
    /// </summary>
    public class WizardService : MappableBase<IWizardService>
    {
        public WizardService(IWizardService original) : base(original)
        {
        }

        /// <summary>
        /// Changes the drive in wizard mode. If the wizard could be started or not can be checked according to the response.
        /// </summary>
        /// <returns></returns>
        public IWizardStartStopResult StartWizard()
        {
            return OriginalObject.StartWizard();
        }
        
        /// <summary>
        /// Stopsthe drive in wizard mode and restarts the drive in normal mode again. If the wizard could be stopped or not can be checked according to the response.
        /// </summary>
        /// <returns></returns>
        public IWizardStartStopResult StopWizard()
        {
            return OriginalObject.StopWizard();
        }

        /// <summary>
        /// The page description is returned as the wrapped service gives it, without any caching
        /// between calls.
        /// </summary>
        public IWizardPageDescriptionResult DescribeWizardPage()
        {
            return OriginalObject.DescribeWizardPage();
        }

        /// <summary>
        /// Changes the wizard screen if a compatible screen is available. That means if e.g. <see cref="Keys.OkKeyboardBit"/>
        /// is pressed, the next screen is for entering a value. Then it can be decided if the value will be changed
        /// or not.
        /// </summary>
        /// <returns></returns>
        public KeyPressStatus ChangeWizardScreen(Keys keysPressed = Keys.OkKeyboardBit)
        {
            return OriginalObject.ChangeWizardScreen(keysPressed);
        }

        /// <summary>
        /// Changes to the next wizard screen.
        /// </summary>
        /// <returns></returns>
        public KeyPressStatus NextWizardScreen()
        {
            return OriginalObject.NextWizardScreen();
        }

        /// <summary>
        /// Changes to the previous wizard screen.
        /// </summary>
        /// <returns></returns>
        public KeyPressStatus PreviousWizardScreen()
        {
            return OriginalObject.PreviousWizardScreen();
        }

        /// <summary>
        /// Changes the wizard screen. For value entering the previous shown value will be changed.
        /// </summary>
        /// <param name="value">The new value which shall be the new "current" value.</param>
        /// <param name="wizardParameterNumber">
        /// The number for the wizard parameter. If none is given, it will assume that
        /// only one wizard parameter is available.
        /// </param>
        /// <returns></returns>
        public IWizardParameterValue ChangeWizardParameterValue(int value,
                                                                byte wizardParameterNumber = 1,
                                                                ushort? activeIndex = null)
        {
            return OriginalObject.ChangeWizardParameterValue(value, wizardParameterNumber, activeIndex);
        }

        /// <summary>
        /// Reads the wizard parameter current value.
        /// </summary>
        /// <param name="wizardParameterNumber">
        /// The number for the wizard parameter. If none is given, it will assume that
        /// only one wizard parameter is available.
        /// </param>
        /// <returns></returns>
        public IWizardParameterValue ReadWizardParameterValue(byte wizardParameterNumber = 1,
                                                              ushort? activeIndex = null)
        {
            return OriginalObject.ReadWizardParameterValue(wizardParameterNumber, activeIndex);
        }
    }
}
