/*
 * Translates between safety project payloads and a drive entry, with each parameter located by
 * function id and parameter id through a function catalog. Incoming projects select functions
 * through the drive handler, then have their parameter values written with numeric or text values
 * chosen by each parameter's data type, and validation data is copied both ways. Outgoing download
 * responses are built by reading every parameter of each function the drive handler reports as
 * referenced. Reads and writes go through catalog parameter objects, and their exceptions become
 * logged false results. The catalog is searched again on each lookup, so no parameter state is
 * kept between calls.
 */
using System;
using System.Collections.Generic;
using Safe.Adapter.ServiceInteraction.Payload.Base;
using Safe.Adapter.ServiceInteraction.Payload.Project;
using Safe.Adapter.ServiceInteraction.Payload.Project.Download;

using NativeBridge;
using TimeStampFormatter = App.Settings.DateTimeConverter;
namespace ServiceHandlers
{
    public class ProjectTranslator
    {
        /// <summary>
        /// Receives warnings for failed lookups, reads and writes; most failures are logged here
        /// rather than thrown.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Decides which functions an entry accepts (SelectFunctions) and which count as referenced
        /// when building a download response.
        /// </summary>
        private readonly DriveCapabilities _safeAssetHandler;
        /// <summary>
        /// Supplies the safety functions and their parameters, searched linearly by
        /// GetAssetProperty on every lookup.
        /// </summary>
        private readonly IFunctionCatalogSource _repository;
        /// <summary>
        /// Converts validation timestamps between payload strings and DateTime values in both
        /// directions.
        /// </summary>
        private readonly TimeStampFormatter _dateTimeTransformer;

        /// <summary>
        /// Stores the four collaborators without null checks, so a null one only fails when a
        /// method first uses it.
        /// </summary>
        public ProjectTranslator(ILogger logger, 
            DriveCapabilities safeAssetHandler,
            IFunctionCatalogSource repository,
            TimeStampFormatter dateTimeTransformer)
        {
            _logger = logger;
            _safeAssetHandler = safeAssetHandler;
            _repository = repository;
            _dateTimeTransformer = dateTimeTransformer;
        }

        #region AssetProperty

        /// <summary>
        /// Resolves the parameter from the catalog, then writes through it; an unknown parameter
        /// and a throwing write both give false, so callers only need the boolean.
        /// </summary>
        private bool AssetPropertyWrite(EventId safetyFunctionId, OptionIndex parameterId, object value, DriveEntry safeAsset)
        {
            var property = GetAssetProperty(safetyFunctionId, parameterId);
            if (property != null)
            {
                try
                {
                    property.WriteValue(safeAsset, value);
                    return true;
                }
                catch (Exception e)
                {
                    _logger.Warn("Failed to write value {0} to parameter {1} in safetyFunction {2} Exception {3}",
                        value, parameterId, safetyFunctionId, e);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Takes the already resolved parameter instead of searching again, so callers that hold
        /// one skip a second catalog scan; value is null whenever false is returned.
        /// </summary>
        private bool AssetPropertyRead(EventId safetyFunctionId, OptionIndex parameterId, out object value, DriveEntry safeAsset, IFunctionParameter property)
        {
            if (property != null)
            {
                try
                {
                    value = property.ReadValue(safeAsset);
                    return true;
                }
                catch (Exception e)
                {
                    _logger.Warn("Failed to Read value of parameter {0} in safetyFunction {1} Exception {2}",
                        parameterId, safetyFunctionId, e);
                    value = null;
                    return false;
                }
            }
            else
            {
                value = null;
                return false;
            }
        }

        #endregion 

        /// <summary>
        /// Stops at the first function whose id matches, even when its parameters lack the id, so a
        /// later function with the same id is never searched; within that function the first
        /// matching parameter wins.
        /// </summary>
        private IFunctionParameter GetAssetProperty(EventId safetyFunctionId, OptionIndex parameterId)
        {
            var safetyFunctions = _repository.GetSafetyFunctions();
            foreach (var safetyFunction in safetyFunctions)
            {
                if (safetyFunction.FunctionId == safetyFunctionId)
                {
                    foreach (var parameter in safetyFunction.Parameters)
                    {
                        if (parameter.ParameterId == parameterId)
                        {
                            return parameter;
                        }
                    }
                    break;
                }
            }
            // Reached both when no function matches and when the matched function lacks the
            // parameter, so one warning covers both cases.
            _logger.Warn("Could not find parameter {0} from function {1} in parameter structure!", parameterId, safetyFunctionId);
            return null;
        }

        /// <summary>
        /// Returns Error for an unknown parameter, which ApplyProjectValues has no case for and so
        /// routes to its failing default branch.
        /// </summary>
        private ParameterDataType GetUiTypeFromAssetProperty(EventId safetyFunctionId, OptionIndex parameterId)
        {
            var property = GetAssetProperty(safetyFunctionId, parameterId);
            if (property != null)
            {
                return property.Datatype;
            }
            return ParameterDataType.Error;
        }

        /// <summary>
        /// Turns a failed read into an empty string, so a caller cannot tell a failed read from a
        /// genuinely empty value.
        /// </summary>
        private string ReadParameterText(EventId safetyFunctionId, OptionIndex parameterId,
            DriveEntry safeAsset, IFunctionParameter property)
        {
            object tmp;
            if (!AssetPropertyRead(safetyFunctionId, parameterId, out tmp, safeAsset, property))
            {
                _logger.Warn("Failed to read value of parameter {0}", parameterId);
                return string.Empty;
            }
            // Convert.ToString gives an empty string for a null read value and otherwise the
            // value's own text.
            return Convert.ToString(tmp);
        }

        /// <summary>
        /// Writes every parsable parameter of every parsable function and stops at the first
        /// failure, leaving writes already made in place; only when every write succeeds does it
        /// return true.
        /// </summary>
        public bool ApplyProjectValues(SafetyProjectBase safetyProject, DriveEntry safeAsset)
        {
            foreach (var safetyFunctionValue in safetyProject.SafetyFunctionValues)
            {
                EventId safetyFunctionId;

                // Ids are parsed case-insensitively; a function id that does not parse skips that
                // function silently, unlike SelectFunctions, which fails on it.
                if (!Enum.TryParse(safetyFunctionValue.Id, true, out safetyFunctionId))
                {
                    continue;
                }
                foreach (var safetyFunctionParameterValue in safetyFunctionValue.Parameters)
                {
                    OptionIndex parameterId;
                    // Parameter ids that do not parse are skipped silently as well.
                    if (Enum.TryParse(safetyFunctionParameterValue.Id, true, out parameterId))
                    {
                        // The data type picks the payload field: text-like types write
                        // ValueAsString, numeric types write ValueAsNumber.
                        var uiType = GetUiTypeFromAssetProperty(safetyFunctionId, parameterId);
                        switch (uiType)
                        {
                            case ParameterDataType.Enumeration:
                            case ParameterDataType.String:
                            case ParameterDataType.LongEnumeration:
                            case ParameterDataType.ByteString:
                                if (!AssetPropertyWrite(safetyFunctionId, parameterId,
                                    safetyFunctionParameterValue.ValueAsString, safeAsset))
                                {
                                    _logger.Warn("Failed to write value {0} to safety function {1} parameter {2}",
                                        safetyFunctionParameterValue.ValueAsString, safetyFunctionId, parameterId);
                                    return false;
                                }
                                break;
                            case ParameterDataType.Frontplate:
                            case ParameterDataType.Real:
                            case ParameterDataType.Integer:
                                if (!AssetPropertyWrite(safetyFunctionId, parameterId,
                                    safetyFunctionParameterValue.ValueAsNumber, safeAsset))
                                {
                                    _logger.Warn("Failed to write value {0} to safety function {1} parameter {2}",
                                        safetyFunctionParameterValue.ValueAsString, safetyFunctionId, parameterId);
                                    return false;
                                }
                                break;
                            // Reached for Error, meaning the catalog has no such parameter, and
                            // for any data type without a case above.
                            default:
                                _logger.Warn("Failed to resolve UI Type for Safetyfunction {0} parameter {1}",
                                    safetyFunctionId, parameterId);
                                return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies the verified flag first; the verifier fields are filled only when validated and
        /// blanked otherwise. VerificationTime is left unchanged when not validated or when the
        /// timestamp is empty. The result is always true.
        /// </summary>
        public bool ApplyValidation(ValidationInfo validationInfo, DriveEntry safeAsset)
        {
            safeAsset.IsVerified = validationInfo.Validated;
            if (validationInfo.Validated)
            {
                safeAsset.VerifierComment = validationInfo.Comment;
                safeAsset.VerifierName = validationInfo.OperatorName;
                safeAsset.VerifierCompany = validationInfo.Company;
                if (!string.IsNullOrEmpty(validationInfo.TimeStamp))
                {
                    safeAsset.VerificationTime = _dateTimeTransformer.ParseDate(validationInfo.TimeStamp);
                }
            }
            else
            {
                safeAsset.VerifierComment = string.Empty;
                safeAsset.VerifierName = string.Empty;
                safeAsset.VerifierCompany = string.Empty;
            }
            return true;
        }

        /// <summary>
        /// Collects all function ids before asking the drive handler, so one unparsable id fails
        /// the whole call before the handler sees any of them. An empty project passes an empty
        /// list.
        /// </summary>
        public bool SelectFunctions(SafetyProjectBase safetyProject, DriveEntry safeAsset)
        {
            IList<EventId> safetyProjectSafetyFunctionIds = new List<EventId>();
            foreach (var safetyFunctionValue in safetyProject.SafetyFunctionValues)
            {
                EventId safetyFunctionId;
                if (Enum.TryParse(safetyFunctionValue.Id, true, out safetyFunctionId))
                {
                    safetyProjectSafetyFunctionIds.Add(safetyFunctionId);
                }
                else
                {
                    _logger.Warn("Failed to parse Safetyfunction id {0} to safetyFunctionId enum", safetyFunctionValue.Id);
                    return false;
                }
            }
            return _safeAssetHandler.ValidateSafetyFunctions(safetyProjectSafetyFunctionIds, safeAsset);
        }

        /// <summary>
        /// Reverse of ApplyValidation, reading the entry's verifier fields into a new payload.
        /// </summary>
        public ValidationInfo CreateValidationInfo(DriveEntry safeAsset)
        {
            var validationInfo = new ValidationInfo();
            validationInfo.Comment = safeAsset.VerifierComment;
            validationInfo.Company = safeAsset.VerifierCompany;
            validationInfo.OperatorName = safeAsset.VerifierName;
            validationInfo.Validated = safeAsset.IsVerified;
            // An unverified entry gets the current time instead of its stored verification time,
            // so the timestamp is always filled.
            validationInfo.TimeStamp = _dateTimeTransformer.FormatDate(safeAsset.IsVerified ? safeAsset.VerificationTime : DateTime.Now);
            return validationInfo;
        }

        /// <summary>
        /// Only Integer parameters are treated as choice lists. value is set whenever the read
        /// succeeds, even when no label matches; for example, a read of 3 against items valued 1
        /// and 3 returns the label of item 3 and true, while a read of 5 leaves the label empty and
        /// returns false.
        /// </summary>
        internal bool TryGetChoiceLabel(EventId propertySafetyFunctionId,
            OptionIndex propertyParameterId,
            DriveEntry safeAsset,
            out int value,
            out string label)
        {
            value = 0;
            label = string.Empty;
            var found = false;
            var propertyHandler = GetAssetProperty(propertySafetyFunctionId, propertyParameterId);
            if (propertyHandler != null)
            {
                if (propertyHandler.Datatype == ParameterDataType.Integer)
                {
                    //Enum property
                    object x;
                    if (AssetPropertyRead(propertySafetyFunctionId, propertyParameterId, out x, safeAsset,
                        propertyHandler))
                    {
                        // Convert.ToInt32 turns a null read value into 0, which is then matched
                        // like any other value.
                        value = Convert.ToInt32(x);
                        foreach (var propertyItem in propertyHandler.ValueItems)
                        {
                            if (propertyItem.Value == value)
                            {
                                label = propertyItem.Label;
                                found = true;
                                break;
                            }
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Resolves the parameter first and returns null only when it is not in the catalog;
        /// otherwise it returns the text from the private overload, which is empty on a failed
        /// read.
        /// </summary>
        internal string ReadParameterText(EventId propertySafetyFunctionId,
            OptionIndex propertyParameterId,
            DriveEntry safeAsset)
        {
            var property = GetAssetProperty(propertySafetyFunctionId, propertyParameterId);
            string val = null;
            if (property != null)
            {
                val = ReadParameterText(propertySafetyFunctionId, propertyParameterId, safeAsset,
                    property);
                if (val == null)
                {
                    _logger.Warn("Failed to read value of parameter {0}", propertyParameterId);
                }
            }
            return val;
        }

        /// <summary>
        /// The validation info is passed in, not built here, so callers choose whether it comes
        /// from CreateValidationInfo or elsewhere. Functions the drive handler does not report as
        /// referenced are left out entirely.
        /// </summary>
        public DownloadProjectResponse CreateDownloadResponse(IEnumerable<ISafetyFunction> ioModuleFunctionValues, ValidationInfo validationInfo,
            DriveEntry safeAsset)
        {
            var safetyProject = new DownloadProjectResponse()
            {
                ValidationInfo = validationInfo,
                SafetyFunctionValues = new List<SafetyFunctionValue>()
            };
            foreach (var safetyFunction in ioModuleFunctionValues)
            {
                if (_safeAssetHandler.IsReferencedSafetyFunction(safetyFunction.FunctionId, safeAsset))
                {
                    var parameters = new List<SafetyFunctionParameterValue>();
                    foreach (var parameter in safetyFunction.Parameters)
                    {
                        var sfpv = new SafetyFunctionParameterValue()
                        {
                            Id = parameter.ParameterId.ToString()
                        };
                        switch (parameter.Datatype)
                        {
                            case ParameterDataType.Real:
                            case ParameterDataType.Integer:
                            case ParameterDataType.Frontplate:
                                object x;
                                // A failed numeric read is logged but the parameter is still
                                // added, carrying the default ValueAsNumber.
                                if (AssetPropertyRead(safetyFunction.FunctionId, parameter.ParameterId, out x, safeAsset, parameter))
                                {
                                    sfpv.ValueAsNumber = Convert.ToDouble(x);
                                }
                                else
                                {
                                    _logger.Warn("Failed to read value of parameter {0}", parameter.ParameterId);
                                }
                                break;
                            case ParameterDataType.Enumeration:
                            case ParameterDataType.String:
                            case ParameterDataType.LongEnumeration:
                            case ParameterDataType.ByteString:
                                sfpv.ValueAsString = ReadParameterText(safetyFunction.FunctionId, parameter.ParameterId, safeAsset, parameter);
                                break;
                            // Any data type without a case, including Error, throws and stops the
                            // whole response rather than dropping that parameter.
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                        parameters.Add(sfpv);
                    }

                    safetyProject.SafetyFunctionValues.Add(new SafetyFunctionValue()
                    {
                        Id = safetyFunction.FunctionId.ToString(),
                        Parameters = parameters
                    });
                }
            }
            // Uses IsValidated, a different entry property from the IsVerified flag that
            // ApplyValidation sets and ValidationInfo carries.
            safetyProject.Verified = safeAsset.IsValidated;
            // The checksum is upper-cased so the response always carries it in capitals, whatever
            // case the entry stores.
            safetyProject.Crc = safeAsset.VR4B5Checksum.ToUpper();
            return safetyProject;
        }
    }
}
