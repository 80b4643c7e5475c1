using System.Collections.Generic;
using GARDEZO.Core.Drive.Wizard;
using GARDEZO.Core.Transport.DDCP.DataModel;
using GARDEZO.Core.Transport.DDCP.Wizard;

namespace App
{
    /// <summary>
    /// The wrapper for describing the wizardpage.
    /// </summary>
    public class WizardPageDescription : IWizardPageDescriptionResult
    {
        /// <summary>
        /// The translation dictionary.
        /// </summary>
        private readonly ITranslationDictionary _translationDictionary;

        /// <summary>
        /// The wizard is running.
        /// </summary>
        private readonly bool _isRunning;

        /// <summary>
        /// The screentype.
        /// </summary>
        private readonly ScreenType? _screenType;

        /// <summary>
        /// The text id.
        /// </summary>
        private ushort? _textId;

        /// <summary>
        /// The help id.
        /// </summary>
        private ushort? _helpId;

        /// <summary>
        /// The wizard is a miniwizard.
        /// </summary>
        private bool _isMiniWizard;

        /// <summary>
        /// The miniwizard command parameter response.
        /// </summary>
        private ICommandParameterResponse _commandParameterResponse;

        /// <summary>
        /// The wizard parameters.
        /// </summary>
        private IList<IWizardParameter> _parameters;
        
        /// <summary>
        /// Initializes a new instance of the wizard page wrapper
        /// </summary>
        /// <param name="isRunning"> true of the wizard is running</param>
        /// <param name="screenType"> the current screen type of the page </param>
        /// <param name="translationDictionary"> the translation dictionary </param>
        public WizardPageDescription(bool isRunning, ScreenType? screenType, ITranslationDictionary translationDictionary)
        {
            // The dictionary is kept by reference and looked up only when Text or Help is read, so
            // it must stay valid for the lifetime of this description.
            _isRunning = isRunning;
            _screenType = screenType;
            _translationDictionary = translationDictionary;
        }

        #region properties

        /// <summary>
        /// Gets the Is Running Wizard flag. 
        ///</summary>
        public bool IsRunning
        {
            get
            {
                return _isRunning;
            }
        }

        /// <summary>
        /// Gets the wizard screen type of the wizard page.
        /// </summary>
        public ScreenType? ScreenType
        {
            get
            {
                return _screenType;
            }
        }

        /// <summary>
        /// Gets the first line message id of the wizard screen.
        /// </summary>
        public ushort? TextId
        {
            get
            {
                return _textId;
            }

            // Set only inside the library; DescribeWizardPage assigns it just for overlay screens,
            // so a null id is normal on other screen types.
            internal set
            {
                _textId = value;
            }
        }

        /// <summary>
        /// Gets the first line message of the wizard screen.
        /// </summary>
        public string Text
        {
            get
            {
                // Text is returned only for overlay screens; any other screen type gives null even
                // when an id has been set.
                if (!TextId.HasValue || ScreenType != GARDEZO.Core.Transport.DDCP.Wizard.ScreenType.Overlay)
                {
                    return null;
                }

                // Looks the id up in the dictionary handed in at construction, so the text follows
                // the language chosen when the wizard was started.
                return _translationDictionary[TextId.Value];
            }
        }

        /// <summary>
        /// Gets the help message id of the wizard screen.
        /// </summary>
        public ushort? HelpId
        {
            get
            {
                return _helpId;
            }

            internal set
            {
                _helpId = value;
            }
        }

        /// <summary>
        /// Gets the help screen message of the wizard screen.
        /// </summary>
        public string Help
        {
            get
            {
                // Same rule as Text: help is only resolved for overlay screens with a help id,
                // otherwise null.
                if (!HelpId.HasValue || ScreenType != GARDEZO.Core.Transport.DDCP.Wizard.ScreenType.Overlay)
                {
                    return null;
                }

                return _translationDictionary[HelpId.Value];
            }
        }

        /// <summary>
        /// Gets the flag indicating the wizard is a miniwizard.
        /// </summary>
        public bool IsMiniWizard
        {
            get
            {
                return _isMiniWizard;
            }

            // When true, DescribeWizardPage returns early, so Parameters stays null and
            // CommandParameterResponse carries the page content instead.
            internal set
            {
                _isMiniWizard = value;
            }
        }

        /// <summary>
        /// Gets the miniwizard command parameter response.
        /// </summary>
        public ICommandParameterResponse CommandParameterResponse
        {
            get
            {
                return _commandParameterResponse;
            }

            internal set
            {
                _commandParameterResponse = value;
            }
        }

        /// <summary>
        /// Gets the Wizard Parameters
        /// </summary>
        public IList<IWizardParameter> Parameters
        {
            get
            {
                return _parameters;
            }

            // Null for a miniwizard page; otherwise a list that may contain null entries for drive
            // parameters that could not be resolved.
            internal set
            {
                _parameters = value;
            }
        }

        #endregion
    }
}
