using System;
using System.Collections.Generic;

using GARDEZO.Core.Common.Info;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Drive.Wizard;
using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.Control;
using GARDEZO.Core.Transport.DDCP.DataModel;
using GARDEZO.Core.Transport.DDCP.Files;
using GARDEZO.Core.Transport.DDCP.Language;
using GARDEZO.Core.Transport.DDCP.Wizard;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Variable.Formatting;

namespace App
{
    /// <summary>
    /// Default implementation of the wizard service.
    /// </summary>
    public class WizardService : IWizardService 
    {
        /// <summary>
        /// Wrapper for ddcp wizard service
        /// </summary>
        private readonly IDDCPWizardService _ddcpWizardService;

        /// <summary>
        /// The file transfer service.
        /// </summary>
        private readonly IDDCPFileService _fileService;
        
        /// <summary>
        /// The data model service.
        /// </summary>
        private readonly IDataModelService _dataModelService;

        /// <summary>
        /// Provider of language texts.
        /// </summary>
        private readonly ILanguageService _languageService;

        /// <summary>
        /// Provider of language numbers related to the system language.
        /// </summary>
        private readonly ILanguageNumberProvider _languageNumberProvider;

        /// <summary>
        /// The reference factory.
        /// </summary>
        private readonly IReferenceFactory _referenceFactory;

        /// <summary>
        /// Service to manage the cache of variable values.
        /// </summary>
        private readonly ICachedVariableValueService _cachedVariableValueService;

        /// <summary>
        /// Service for logging.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Flag indicating if the memory should be updated.
        /// </summary>
        private readonly bool _updateMemory;

        /// <summary>
        /// The wizard status
        /// </summary>
        private IStartStopWizardResponse _status;

        /// <summary>
        /// The describe status informatin
        /// </summary>
        private IDescribeWizardPageResponse _describePageInformation;

        /// <summary>
        /// The wizard file 
        /// </summary>
        private IWizardFile _wizardFile;

        /// <summary>
        /// Holds the texts for the system language or, when that language is missing, the wizard
        /// file's default dictionary; it is only assigned after a successful start.
        /// </summary>
        private ITranslationDictionary _translationDictionary;

        /// <summary>
        /// Default constructor for wizard service.
        /// </summary>
        /// <param name="ddcpWizardService">ddcp wizard service for sending commands.</param>
        /// <param name="fileService">file service for downloading truetype font.</param>
        /// <param name="dataModelService">data model service for downloading descriptors of variable of wizard page parameters.</param>
        /// <param name="languageService">language service for retrieving languages texts</param>
        /// <param name="languageNumberProvider">provider for language numbers</param>  
        /// <param name="referenceFactory">The reference factory.</param>
        /// <param name="cachedVariableValueService">Service for variable cache.</param>
        /// <param name="logger">logger service for logging</param> 
        /// <param name="updateMemory">true if the driver should access the drive and update the value</param>
        public WizardService(IDDCPWizardService ddcpWizardService, IDDCPFileService fileService, IDataModelService dataModelService, ILanguageService languageService, ILanguageNumberProvider languageNumberProvider, IReferenceFactory referenceFactory, ICachedVariableValueService cachedVariableValueService, ILogger logger, bool updateMemory = true)
        {
            _ddcpWizardService = ddcpWizardService;
            _fileService = fileService;
            _dataModelService = dataModelService;
            _languageService = languageService;
            _languageNumberProvider = languageNumberProvider;
            _referenceFactory = referenceFactory;
            _cachedVariableValueService = cachedVariableValueService;
            _logger = logger;
            _updateMemory = updateMemory;
        }

        /// <summary>
        /// Starts the wizard on the drive, creating the <see cref="_wizardFile"/>
        /// </summary>
        /// <returns>Status message from the drive about starting the wizard.</returns>
        public IWizardStartStopResult StartWizard()
        {
            // Stored so that the latest start or stop response is kept, whatever its outcome.
            _status = _ddcpWizardService.StartWizard();

            if (_status.Ok)
            {
                // The wizard file is fetched only after the drive accepts the start, because page
                // texts come from it.
                var fileTransferData = _fileService.GetFileDataTransferFromDrive(FileType.FiletypeWizard);

                // Because the driver only has one real wizard pack, we hard code the wizard pack number to zero.
                _wizardFile = new WizardFile(fileTransferData.FileData, 0, true);
                // Falls back to the default dictionary when the file has no entry for the system
                // language.
                _translationDictionary = _wizardFile.GetTranslationDictionary(_languageNumberProvider.GetSystemLanguage()) ?? _wizardFile.DefaultTranslationDictionary;
            }

            // Status texts are resolved through the language service rather than the wizard file's
            // dictionary, so they are available even when the start fails.
            var status = new StartStopResult(_status.Ok)
            {
                TextId = _status.TextId,
                Text = _status.TextId.HasValue ? _languageService.GetText(_status.TextId.Value) : null,
                HelpId = _status.HelpId,
                Help = _status.HelpId.HasValue ? _languageService.GetText(_status.HelpId.Value) : null,
                ErrorCode = _status.ErrorCode
            };

            return status;
        }

        /// <summary>
        /// Stops the wizard on the drive.
        /// </summary>
        /// <returns>Status message from the drive about stopping the wizard.</returns>
        public IWizardStartStopResult StopWizard()
        {
            _status = _ddcpWizardService.StopWizard();
            // Cleared so that later reads, changes and page moves treat the drive as no longer
            // being in a wizard.
            _describePageInformation = null;
            var result = new StartStopResult(_status.Ok)
            {
                TextId = _status.TextId,
                Text = _status.TextId.HasValue ? _languageService.GetText(_status.TextId.Value) : null,
                HelpId = _status.HelpId,
                Help = _status.HelpId.HasValue ? _languageService.GetText(_status.HelpId.Value) : null,
                ErrorCode = _status.ErrorCode
            };
            return result;
        }

        /// <summary>
        /// Describes the current wizard screen.
        /// </summary>
        /// <returns>The description of the current screen.</returns>
        public IWizardPageDescriptionResult DescribeWizardPage()
        {
            var describedWizard = _ddcpWizardService.DescribeWizardPage();
            // Cached because page navigation and parameter access check this last description, so
            // this must be called before them.
            _describePageInformation = describedWizard;
            var description = new WizardPageDescription(describedWizard.IsRunning, describedWizard.ScreenType, _translationDictionary);

            // The Wizard is a miniwizard
            if (describedWizard.IsMiniWizard)
            {
                description.IsMiniWizard = true;
                description.CommandParameterResponse = describedWizard.CommandParameterResponse;
                // A miniwizard carries no parameter list; Parameters is left null and callers use
                // CommandParameterResponse instead.
                return description;
            }

            if (description.ScreenType == GARDEZO.Core.Transport.DDCP.Wizard.ScreenType.Overlay)
            {
                description.TextId = describedWizard.TextId;
                description.HelpId = describedWizard.HelpId;
            }

            // The list keeps the drive's order so that entry n matches wizard parameter number
            // n+1, which is why unresolved entries are still added as null.
            description.Parameters = new List<IWizardParameter>();
           
            if (describedWizard.Parameters != null)
            {
                foreach (var wizardParameter in describedWizard.Parameters)
                {
                    IWizardParameter parameter = null;
                    // Missing ids become 0 so that the parameter constructors always receive a
                    // number.
                    ushort textId = wizardParameter.TextId ?? 0;
                    ushort helpId = wizardParameter.HelpId ?? 0;
                    ushort unitTextId = wizardParameter.UnitTextId ?? 0;

                    if (!wizardParameter.IsDriveParameter)
                    {
                        // A wizard-local value has no drive parameter behind it, so it is wrapped
                        // in an in-memory 4-byte variable built from the value the drive reported.
                        var valueDescriptor = new StaticStringVariable(null, 4, _updateMemory, EndianBitConverter.GetBytes(wizardParameter.Value, _updateMemory), 0, 0, null);

                        if (wizardParameter.IsChoiceListParameter)
                        {
                            var parameterChoices = new List<IConversionPair>();
                            // Both bounds start at 0, so 0 always lies within the range, e.g.
                            // choices 2..5 give min 0, max 5.
                            var minValue = 0;
                            var maxValue = 0;
                            foreach (var choice in wizardParameter.Choices)
                            {
                                if (choice.Value < minValue)
                                {
                                    minValue = choice.Value;
                                }

                                if (choice.Value > maxValue)
                                {
                                    maxValue = choice.Value;
                                }

                                // Wizard page choices do not have a visibility flag.
                                const bool choiceIsVisible = true;
                                parameterChoices.Add(new ChoiceItem(_translationDictionary[choice.TextId], choice.Value, choiceIsVisible));
                            }

                            var minValueDescriptor = new StaticStringVariable(null, 4, _updateMemory, EndianBitConverter.GetBytes(minValue, _updateMemory), 0, 0, null);
                            var maxValueDescriptor = new StaticStringVariable(null, 4, _updateMemory, EndianBitConverter.GetBytes(maxValue, _updateMemory), 0, 0, null);
                            parameter = new ChoiceListParameter(valueDescriptor, minValueDescriptor, maxValueDescriptor, textId, helpId, parameterChoices, _translationDictionary);
                        }
                        else
                        {
                            // A missing scale defaults to 0, and the scale is passed as text to
                            // the bound descriptors so they format the limits the same way.
                            var scale = wizardParameter.Scale ?? 0;
                            const ushort variableType = 4;

                            // Missing limits become 0, so a parameter without limits ends up with
                            // the range 0..0.
                            var minValueDescriptor = new StaticStringVariable(null, variableType, _updateMemory, EndianBitConverter.GetBytes(wizardParameter.MinValue ?? 0, _updateMemory), 0, 0, scale.ToString());
                            var maxValueDescriptor = new StaticStringVariable(null, variableType, _updateMemory, EndianBitConverter.GetBytes(wizardParameter.MaxValue ?? 0, _updateMemory), 0, 0, scale.ToString());
                            parameter = new NumericParameter(valueDescriptor, minValueDescriptor, maxValueDescriptor, scale, textId, helpId, unitTextId, _translationDictionary);
                        }
                    }
                    else
                    {
                        if (wizardParameter.ParameterNumber != null)
                        {
                            var reference = _referenceFactory.CreateDdcpReference(wizardParameter.ParameterNumber.Value);
                            // The cache entry is dropped first so that GetMenuItems fetches a
                            // fresh value instead of a stale one.
                            _cachedVariableValueService.RemoveVariableValueFromCache(reference);
                            var menuItems = _dataModelService.GetMenuItems(new List<IReference> { reference });

                            // If the drive gives no menu item, parameter stays null and a null
                            // entry is added to keep the positions aligned.
                            if (menuItems.Count > 0)
                            {
                                var filter = wizardParameter.HasChoicelistFilter ? wizardParameter.ChoiceListFilter : null;
                                var arrayFilter = wizardParameter.HasArrayFilter ? wizardParameter.ArrayFilter : null;
                                parameter = new MenuParameter(menuItems[0], wizardParameter.HasChoicelistFilter, wizardParameter.HasArrayFilter, wizardParameter.IsArrayParameter, filter, arrayFilter, wizardParameter.HasTextOverride, textId, helpId, _translationDictionary);
                            }
                        }
                    }

                    // Added even when null, which keeps the list index equal to the wizard
                    // parameter number minus one.
                    description.Parameters.Add(parameter);
                }
            }

            return description;
        }

        /// <summary>
        /// Changes the wizard page on the drive. E.g. switching to the next screen or previous screen.
        /// </summary>
        /// <param name="keysPressed">The keys that is pressed</param>
        /// <returns>Information about the result of the response</returns>
        public KeyPressStatus ChangeWizardScreen(Keys keysPressed = Keys.OkKeyboardBit)
        {
            return _ddcpWizardService.GotoNextWizardScreen(keysPressed);
        }

        /// <summary>
        /// Changes the wizard page on the drive to show the Next screen.
        /// </summary>
        /// <returns>Information about the result of the response</returns>
        public KeyPressStatus NextWizardScreen()
        {
            // Page moves are sent only on non-overlay screens; nothing is sent if DescribeWizardPage
            // has not run since the wizard was stopped.
            if (_describePageInformation != null && _describePageInformation.ScreenType != GARDEZO.Core.Transport.DDCP.Wizard.ScreenType.Overlay)
            {
                return ChangeWizardScreen(Keys.DownKeyboardBit);
            }

            // 0 means no key press was sent, because on an overlay screen nothing is forwarded to
            // the drive.
            return 0;
        }

        /// <summary>
        /// Changes the wizard page on the drive to show the Previous screen
        /// </summary>
        /// <returns>Information about the result of the response</returns>
        public KeyPressStatus PreviousWizardScreen()
        {
            if (_describePageInformation != null && _describePageInformation.ScreenType != GARDEZO.Core.Transport.DDCP.Wizard.ScreenType.Overlay)
            {
                return ChangeWizardScreen(Keys.UpKeyboardBit);
            }

            return 0;
        }

        /// <summary>
        /// Changes the wizard parameter value on the drive.
        /// </summary>
        /// <param name="value"> The value for the wizard parameter</param>
        /// <param name="wizardParameterNumber">The wizard parameter number</param>
        /// <param name="activeIndex">The current Active Indices of the variable of the wizard parameter</param>
        /// <returns>Information about the result of the response</returns>
        public GARDEZO.Core.Drive.Wizard.IWizardParameterValue ChangeWizardParameterValue(int value, byte wizardParameterNumber = 1, ushort? activeIndex = null)
        {
            // If drive is not in a wizard or parameter is unknown
            if (_describePageInformation == null || _describePageInformation.Parameters == null || _describePageInformation.Parameters.Count < wizardParameterNumber)
            {
                return new WizardParameterResult(false, null);
            }

            var describedWizard = _ddcpWizardService.ChangeWizardParameterValue(wizardParameterNumber, value, activeIndex);
            // Ok is true only when the drive reports no error; the value is passed through
            // unchanged either way.
            var result = new WizardParameterResult(describedWizard.ErrorCode == ParameterError.NoError, describedWizard.Value);
            return result;
        }

        /// <summary>
        /// Read the wizard parameter value on the drive.
        /// </summary>
        /// <param name="wizardParameterNumber">The wizard parameter number</param>
        /// <param name="activeIndex">The current Active Indices of the variable of the wizard parameter</param>
        /// <returns>Information about the result of the response</returns>
        public GARDEZO.Core.Drive.Wizard.IWizardParameterValue ReadWizardParameterValue(byte wizardParameterNumber = 1, ushort? activeIndex = null)
        {
            // If drive is not in a wizard or parameter is unknown
            if (_describePageInformation == null || _describePageInformation.Parameters == null || _describePageInformation.Parameters.Count < wizardParameterNumber)
            {
                return new WizardParameterResult(false, null);
            }

            // Array parameters are read through the data model, using the wizard parameter's drive parameter as reference.
            if (_describePageInformation.Parameters[wizardParameterNumber - 1].IsArrayParameter)
            {
                // Array reads need both a drive parameter and an index; without either, no request
                // is sent.
                if (_describePageInformation.Parameters[wizardParameterNumber - 1].ParameterNumber == null || activeIndex == null)
                {
                    return new WizardParameterResult(false, null);
                }

                var reference = _referenceFactory.CreateDdcpReference(_describePageInformation.Parameters[wizardParameterNumber - 1].ParameterNumber.Value);
                // The cache is cleared so that the index read below reflects the drive's current
                // value.
                _cachedVariableValueService.RemoveVariableValueFromCache(reference);
                var menuItems = _dataModelService.GetMenuItems(new List<IReference> { reference });

                // Assumes at least one menu item and an index within the array; the double is cut
                // off to an int, not rounded.
                return new WizardParameterResult(true, (int)menuItems[0].Value[(int)activeIndex].ValueAsDouble);
            }

            var describedWizard = _ddcpWizardService.ReadWizardParameterValue(wizardParameterNumber, activeIndex);
            var response = new WizardParameterResult(describedWizard.ErrorCode == ParameterError.NoError, describedWizard.Value);
            return response;
        }
    }
}
