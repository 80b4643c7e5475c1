/*
 * Answers a function catalog request by reading safety function data from the injected catalog
 * source and converting each entry into the response payload types. Execute fetches the list once
 * per call and replies 200 with the converted catalog, or 500 with no body when the source returns
 * null. CreateResponse maps each function through ToSafetyFunctionStructure, which hands off to
 * helpers for images, parameters, dependencies, required ids and plausibility checks. Parameters,
 * selection options and checks all build their condition strings with CreateToDisableWhen, and
 * paths come from ToParameterPath. Two catalog settings change the output: whether plausibility
 * checks are emitted at all, and whether their error text gets an "ID=" prefix.
 */
namespace ServiceHandlers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using NativeBridge;
    using Safe.Adapter.ServiceInteraction.Payload.Base;
    using Safe.Adapter.ServiceInteraction.Payload.Error;
    using Safe.Adapter.ServiceInteraction.Payload.GetFunctionCatalog;
    using Safe.Adapter.ServiceInteraction.Payload.GetFunctionCatalog.Parameter;

    public class GetFunctionCatalogAction : ActionHandlerBase<GetFunctionCatalogRequest, GetFunctionCatalogResponse>
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Queried on every request, so the catalog reflects whatever the source holds at that
        /// moment; nothing is cached here.
        /// </summary>
        private readonly IFunctionCatalogSource _safetyFunctionCatalogManager;
        /// <summary>
        /// Read while each plausibility check is built, not once at construction.
        /// </summary>
        private readonly ICatalogSettings _userConfiguration;
        /// <summary>
        /// Gives the base handler the action name "getFunctionCatalog" and stores the dependencies
        /// as passed, without null checks.
        /// </summary>
        public GetFunctionCatalogAction(IFunctionCatalogSource sfManager, ICatalogSettings userConfiguration, ILogger logger): base("getFunctionCatalog", true, null)
        {
            _logger = logger;
            _safetyFunctionCatalogManager = sfManager;
            _userConfiguration = userConfiguration;
        }

        protected override void Execute(GetFunctionCatalogRequest request, ResponseCallback<GetFunctionCatalogResponse, ErrorMessages> response)
        {
            _logger.LogDebug("Executing action {0}", this);

            var safetyFunctions = _safetyFunctionCatalogManager.GetSafetyFunctionDataList();

            // Null is the only failure signal: an empty list still gives 200 with an empty
            // catalog.
            if(safetyFunctions != null)
            {
                response(HttpStatusCode.OK, CreateResponse(safetyFunctions), null);
            }
            else
            {
                // Neither a body nor error messages are supplied for this failure.
                response(HttpStatusCode.InternalServerError, null, null);
            }
        }

        /// <summary>
        /// Keeps the source order; the response type is filled like a collection through Add.
        /// </summary>
        GetFunctionCatalogResponse CreateResponse(IEnumerable<ISafetyFunction> safetyFunctionDataList)
        {
            var apiSafetyFunctionCatalog = new GetFunctionCatalogResponse();

            foreach (var safetyFunctionData in safetyFunctionDataList)
            {
                apiSafetyFunctionCatalog.Add(ToSafetyFunctionStructure(safetyFunctionData));
            }

            return apiSafetyFunctionCatalog;
        }

        /// <summary>
        /// Some helpers return null for missing source data (Dependencies), while others return
        /// empty lists (required ids, checks), so consumers see both forms.
        /// </summary>
        SafetyFunctionStructure ToSafetyFunctionStructure(ISafetyFunction sf)
        {
            var safetyFunction = new SafetyFunctionStructure();
            safetyFunction.Id = sf.FunctionId.ToString();
            safetyFunction.Icon = sf.IconName;
            safetyFunction.Image = CreateImageFiles(sf);
            safetyFunction.Required = sf.Required;
            safetyFunction.HiddenInAddFunctions = sf.HiddenInAddFunctions;
            safetyFunction.Parameters = CreateParameters(sf);
            safetyFunction.Dependencies = CreateDependencies(sf);
            safetyFunction.RequiredFunctionIds = CreateRequiredFunctions(sf);
            safetyFunction.PlausibilityChecks = CreatePlausibilityChecks(sf);

            return safetyFunction;
        }

        /// <summary>
        /// Returns an empty list when the function has no checks or when DisablePlausibilityCheck
        /// is set, so disabling checks drops them from the payload entirely.
        /// </summary>
        List<PlausibilityCheck> CreatePlausibilityChecks(ISafetyFunction sf)
        {
            var plausibilityChecks = new List<PlausibilityCheck>();

            if (sf.PlausibilityChecks != null)
            {
                if (!_userConfiguration.DisablePlausibilityCheck)
                {
                    foreach (var pl in sf.PlausibilityChecks)
                    {
                        // With localized messages disabled, an error message "X" becomes "ID=X".
                        // DisableWhen falls back to an empty list because CreateToDisableWhen
                        // returns null for null conditions, while RelatedParameters can stay null.
                        var plausibilityCheck = new PlausibilityCheck
                        {
                            PlausibilityJavaScript = pl.PlausibilityCheckJs,
                            Error = _userConfiguration.DisableLocalizedPlausibilityCheckErrorMessages ? "ID="+pl.ErrorMessage : pl.ErrorMessage,
                            RelatedParameters = CreateToPlausibilityRelatedParameters(pl.RelatedParameters),
                            DisableWhen = CreateToDisableWhen(pl.DisableConditions) ?? new List<string>()
                        };

                        plausibilityChecks.Add(plausibilityCheck);
                    }
                }
            }

            return plausibilityChecks;
        }

        /// <summary>
        /// A null source list gives an empty list; each reference contributes its FunctionId's
        /// string form.
        /// </summary>
        List<string> CreateRequiredFunctions(ISafetyFunction sf)
        {
            var functions = new List<string>();

            if (sf.RequiredFunctionIds  != null)
            {
                foreach (var r in sf.RequiredFunctionIds)
                {
                    functions.Add(r.FunctionId.ToString());        
                }
            }

            return functions;
        }

        /// <summary>
        /// Returns null rather than an empty array when there are no related parameters; otherwise
        /// one path per entry, in order.
        /// </summary>
        String[] CreateToPlausibilityRelatedParameters(IEnumerable<IParameterDependency> pl)
        {
            if (pl != null)
            {
                var paras = new List<string>();
                foreach(var p in pl)
                {
                    paras.Add(ToParameterPath(p));
                }
                return paras.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Parameters of the General function are written bare and all others are qualified by
        /// their function: function F with parameter P gives "F.P", and a General parameter P gives
        /// "P".
        /// </summary>
        string ToParameterPath(IParameterDependency p)
        {
            if (p.FunctionId != EventId.General)
            {
                return String.Format("{0}.{1}", p.FunctionId, p.ParameterId);
            }
            else
            {
                return String.Format("{0}", p.ParameterId);
            }
        }

        /// <summary>
        /// Emits one dependency per pair of affected field and depended parameter. A field with two
        /// depended parameters yields two entries that share the same "parameterId:value"
        /// condition. Returns null when AffectedFieldIds is null.
        /// </summary>
        List<SafetyFunctionDependency> CreateDependencies(ISafetyFunction sf)
        {
            if (sf.AffectedFieldIds != null)
            {
                var fieldDependables = new List<SafetyFunctionDependency>();

                foreach (var af in sf.AffectedFieldIds)
                {
                    foreach (var df in af.DependedParameters)
                    {
                        fieldDependables.Add(new SafetyFunctionDependency { Condition = String.Format("{0}:{1}", af.ParameterId, af.ParameterConditionValue), Path = ToParameterPath(df) });
                    }
                }

                return fieldDependables;
            }

            return null;
        }

        /// <summary>
        /// Always returns at least one image: without image information it returns a single
        /// placeholder with an empty file name and a DUMMY_PARAMETER condition.
        /// </summary>
        List<SafetyFunctionImage> CreateImageFiles(ISafetyFunction sf)
        {
            var imageList = new List<SafetyFunctionImage>();

            if (sf.SafetFunctionImageInformation != null)
            {
                foreach (var safetFunctionImageInformation in sf.SafetFunctionImageInformation)
                {
                    List<String> conditions = new List<String>();

                    if (safetFunctionImageInformation.Conditions != null)
                    {
                        foreach (var safetyFunctionImageCondition in safetFunctionImageInformation.Conditions)
                        {
                            conditions.Add(String.Format("{0}:{1}", safetyFunctionImageCondition.ParameterId, safetyFunctionImageCondition.ParameterConditionValue));
                        }
                    }
                    else
                    {
                        // An image with no conditions gets the single condition
                        // "DUMMY_PARAMETER:", so its condition list is never empty.
                        conditions.Add(String.Format("{0}:{1}", "DUMMY_PARAMETER", ""));
                    }

                    List<SafetyFunctionImageHotSpot> hotspots = new List<SafetyFunctionImageHotSpot>();

                    if (safetFunctionImageInformation.ImageHotspots != null)
                    {
                        foreach (var imageHotspot in safetFunctionImageInformation.ImageHotspots)
                        {
                            var hotspot = new SafetyFunctionImageHotSpot()
                            {
                                Parameter = imageHotspot.Parameter.ParameterId.ToString(),
                                Position = new List<String>()
                            };

                            // The position is multiplied by 100 and Convert.ToUInt32 rounds it to
                            // the nearest integer (ties to even). For example, 0.5 gives "50%" and
                            // 0.123 gives "12%". A value that rounds below zero throws
                            // OverflowException.
                            hotspot.Position.Add(String.Format("{0}%", Convert.ToUInt32(100 * imageHotspot.PositionX)));
                            hotspot.Position.Add(String.Format("{0}%", Convert.ToUInt32(100 * imageHotspot.PositionY)));

                            hotspots.Add(hotspot);
                        }
                    }

                    var image = new SafetyFunctionImage { File = safetFunctionImageInformation.ImageFile, Conditions = conditions, Hototspots = hotspots };

                    imageList.Add(image);
                }
            }
            else
            {
                imageList.Add(new SafetyFunctionImage()
                {
                    File = "",
                    Conditions = new List<String> { String.Format("{0}:{1}", "DUMMY_PARAMETER", "") }
                });
            }

            return imageList;
        }

        /// <summary>
        /// Parameters is enumerated without a null check. A parameter with an unhandled data type
        /// is logged and left out, so the output can hold fewer parameters than the source.
        /// </summary>
        List<SafetyFunctionParameterStructureBase> CreateParameters(ISafetyFunction sf)
        {
            var parameters = new List<SafetyFunctionParameterStructureBase>();

            foreach (var para in sf.Parameters)
            {
                var paraType = para.Datatype;
                SafetyFunctionParameterStructureBase sfParameter = null;

                switch (paraType)
                {
                    case ParameterDataType.Double:
                        {
                            var typedPara = new SafetyFunctionNumberParameter();
                            typedPara.Unit = para.SafetyUnit.LocalisationId;
                            // Missing numeric values become 0, so an absent MaxDoubleValue is sent
                            // as Max 0, not as an absent value.
                            typedPara.Value = para.DoubleValue ?? 0;
                            typedPara.Min = para.MinDoubleValue ??  0;
                            typedPara.Max = para.MaxDoubleValue ?? 0;

                            sfParameter = typedPara;
                            break;
                        }
                    case ParameterDataType.String:
                    // Phone numbers use the same text representation as plain strings.
                    case ParameterDataType.Phone:
                        {
                            var typedPara = new SafetyFunctionTextParameter();
                            
                            typedPara.Value = para.StringValue;
                            typedPara.MaxLenght = para.MaxLength ?? 0;

                            sfParameter = typedPara;

                            break;
                        }
                    case ParameterDataType.DateTime:
                    // Both date-time and time values pass through as their unchanged string value.
                    case ParameterDataType.Time:
                        {
                            var typedPara = new SafetyFunctionDateTimeParameter();

                            typedPara.Value = para.StringValue;

                            sfParameter = typedPara;
                            break;
                        }
                    case ParameterDataType.Selection:
                        {
                            var typedPara = new SafetyFunctionSelectionParameter();
                            typedPara.Options = CreateSafetyFunctionSelectionOptions(para);
                            // Boxing the nullable double means a null value reaches
                            // Convert.ToUInt32(object), which returns 0. A value of 2.0 becomes 2,
                            // the index compared against option values.
                            typedPara.Value = Convert.ToUInt32((object)para.DoubleValue);

                            sfParameter = typedPara;
                            break;
                        }
                    case ParameterDataType.Bool:
                        {
                            var typedPara = new SafetyFunctionBooleanParameter();
                            // Booleans are sent as numbers taken from DoubleValue, so 1.0 gives 1
                            // and null gives 0.
                            typedPara.Value = Convert.ToUInt32((object)para.DoubleValue);

                            sfParameter = typedPara;
                            break;
                        }
                    default:
                        {
                            _logger.LogError("Unkown SafetyParameterType {0}", paraType);
                            break;
                        }
                }

                if (sfParameter != null)
                {
                    sfParameter.Id = para.ParameterId.ToString();
                    sfParameter.LanguageId = para.LanguageId;
                    // The lowercased name of the data type, so Selection is sent as "selection".
                    sfParameter.Parametertype = paraType.ToString().ToLower();
                    sfParameter.Group = para.GroupLangId;
                    // Unlike plausibility checks, this can be null when the parameter has no
                    // disable conditions.
                    sfParameter.DisableWhen = CreateToDisableWhen(para.DisableConditions);

                    parameters.Add(sfParameter);
                }
            }

            return parameters;
        }

        /// <summary>
        /// Returns null for null input. Otherwise it produces one "function.parameter:value" string
        /// per condition, leaving out the function for General, so General parameter P with value 1
        /// gives "P:1".
        /// </summary>
        List<String> CreateToDisableWhen(IEnumerable<IDisableCondition> disableConditions)
        {
            if (disableConditions != null)
            {
                var conditions = new List<String>();

                foreach (var conditionParameter in disableConditions)
                {
                    if (conditionParameter.FunctionId != EventId.General)
                    {
                        conditions.Add(String.Format("{0}.{1}:{2}", conditionParameter.FunctionId, conditionParameter.ParameterId,
                            conditionParameter.ParameterConditionValue));

                    }
                    else
                    {
                        conditions.Add(String.Format("{0}:{1}", conditionParameter.ParameterId,
                            conditionParameter.ParameterConditionValue));
                    
                    }
                }

                return conditions;
            }

            return null;
        }

        /// <summary>
        /// Returns an empty option list when SafetyParameterList is null; each option carries its
        /// own disable conditions.
        /// </summary>
        List<SafetyFunctionSelectionParameterItem> CreateSafetyFunctionSelectionOptions(IFunctionParameter para)
        {
            var options = new List<SafetyFunctionSelectionParameterItem>();

            if (para.SafetyParameterList != null)
            {
                foreach (var safetyValue in para.SafetyParameterList)
                {
                    options.Add(new SafetyFunctionSelectionParameterItem()
                    {
                        Label = safetyValue.Label,
                        Value = safetyValue.Value,
                        DisableWhen = CreateToDisableWhen(safetyValue.DisableConditions)
                    });
                }
            }

            return options;
        }
    }
}
