/*
 * Reads and writes variable values by routing each reference on its ReferenceType. IPMVReference
 * items go through the power unit object one at a time, and all others go through the data access
 * object in batches of up to 30. GetVariableValues splits the input into these two groups, keeping
 * each item's original index, reads them, and then writes the results back in input order. A
 * failed item leaves a null slot, and the result carries the error of the latest failure. The
 * class also looks up references from criteria and builds value objects from raw bytes.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Variable.Formatting;

namespace App
{
    public class VariableValueService4 : IVariableValueService
    {
        private readonly IDataAccessObject _dataAccessObject;
        private readonly IPowerUnitObject _powerUnitObject;
        private readonly IReferenceFactory _referenceFactory;
        private readonly IParameterAccessObject _parameterAccessObject;
        /// <summary>
        /// Not readonly because the public setter can replace it after construction; values created
        /// later pick up the new service.
        /// </summary>
        private IExtendedVariableValueFormatterService _variableValueFormatterService;
        private readonly ILogger _loggingService;

        /// <summary>
        /// Largest number of common references sent to the data access object in one GetVariables
        /// call.
        /// </summary>
        private const int _MaxRowCount = 30;

        public VariableValueService4(
            IDataAccessObject dataAccessObject,
            IPowerUnitObject powerUnitObject,
            IParameterAccessObject parameterAccessObject,
            IReferenceFactory referenceFactory,
            ILogger loggingService,
            IExtendedVariableValueFormatterService variableValueFormatterService = null
            )
        {
            _dataAccessObject = dataAccessObject;
            _powerUnitObject = powerUnitObject;
            _parameterAccessObject = parameterAccessObject;
            _referenceFactory = referenceFactory;
            VariableValueFormatterService = variableValueFormatterService;
            _loggingService = loggingService;
        }

        public IExtendedVariableValueFormatterService VariableValueFormatterService
        {
            private get { return _variableValueFormatterService; }
            set { _variableValueFormatterService = value; }
        }

        /// <summary>
        /// A dataType of 0 or a null formatter means "not given", so no list is passed. A power
        /// unit reference with dataType 0 therefore throws in GetVariableValues.
        /// </summary>
        public IServiceReturn<IVariableValue> GetVariableValue(IReference reference, ushort dataType = 0, string formatter = null)
        {
            IList<ushort> dataTypes = null;
            IList<string> formatters = null;
            if(dataType != 0)
                dataTypes = new List<ushort> {dataType};
            if(formatter != null)
                formatters = new List<string> {formatter};

            // Value[0] is the single requested item and may itself be null when its read failed.
            var @return = GetVariableValues(new List<IReference> {reference}, dataTypes, formatters);
            return new ServiceResult2<IVariableValue>
            {
                Value = (@return.Value == null) ? null : @return.Value[0],
                Ok = @return.Ok,
                Error = @return.Error,
                ErrorCode = @return.ErrorCode,
                ErrorData = @return.ErrorData
            };
        }

        /// <summary>
        /// The dataTypes and formatters lists, when given, must match references one to one, or an
        /// ArgumentException is thrown before any read.
        /// </summary>
        public IServiceReturn<IList<IVariableValue>> GetVariableValues(IList<IReference> references,
            IList<ushort> dataTypes = null, IList<string> formatters = null)
        {
            if (formatters != null)
            {
                if (references.Count != formatters.Count)
                    throw new ArgumentException("number of formatters must be the same as the number of references",
                        nameof(formatters));
            }

            if (dataTypes != null)
            {
                if (references.Count != dataTypes.Count)
                    throw new ArgumentException("number of dataTypes must be the same as the number of references",
                        nameof(dataTypes));
            }

            // Each pair keeps the item's index in references, so results can be placed back in the
            // caller's order at the end.
            IList<KeyValuePair<int, IReference>> powerUnitReferences = new List<KeyValuePair<int, IReference>>();
            IList<KeyValuePair<int, IReference>> commonReferences = new List<KeyValuePair<int, IReference>>();
            IVariableValue[] variableValues = new IVariableValue[references.Count];

            IList<ushort> puDataTypes = null;
            if(dataTypes != null)
                puDataTypes = new List<ushort>();
            IList<string> puFormatters = null;
            if(formatters != null)
                puFormatters = new List<string>();
            IList<ushort> comDataTypes = null;
            if (dataTypes != null)
                comDataTypes = new List<ushort>();
            List<string> comFormatters = null;
            if (formatters != null)
                comFormatters = new List<string>();

            // Splits references and their matching dataTypes and formatters into the two groups,
            // keeping the parallel lists aligned within each group.
            for (var i = 0; i < references.Count; i++)
            {
                if (references[i].ReferenceType == typeof(IPMVReference))
                {
                    powerUnitReferences.Add(new KeyValuePair<int, IReference>(i, references[i]));
                    if(dataTypes != null)
                        puDataTypes.Add(dataTypes[i]);
                    if(formatters != null)
                        puFormatters.Add(formatters[i]);
                }
                else
                {
                    commonReferences.Add(new KeyValuePair<int, IReference>(i, references[i]));
                    if(dataTypes != null)
                        comDataTypes.Add(dataTypes[i]);
                    if(formatters != null)
                        comFormatters.Add(formatters[i]);
                }
            }

            var return2 = new ServiceResult2<IList<IVariableValue>>
            {
                Ok = true
            };

            // Power unit reads need a data type for every item, because the raw bytes carry none.
            if (powerUnitReferences.Count > 0)
            {
                if (puDataTypes == null || powerUnitReferences.Count != puDataTypes.Count)
                    throw new InvalidOperationException("data types must be set when using power unit references");
            }

            var powerUnitVariableValues = new List<IVariableValue>();
            // Power-unit items are read one at a time; a failed read leaves a null and sets Ok
            // to false with its error.
            foreach (var reference in powerUnitReferences)
            {
                sbyte error;
                byte[] data;
                var rslt = _powerUnitObject.ReadPowerData(reference.Value, out data, out error);
                if (!rslt)
                {
                    return2.Ok = false;
                    return2.Error = ServiceErrorMapper.ToServiceError(error);
                    return2.ErrorCode = error;
                }
                // The index into puDataTypes and puFormatters is the count of values added so far,
                // which equals the position of this reference in powerUnitReferences.
                powerUnitVariableValues.Add(rslt ? CreateVariableValue(puDataTypes[powerUnitVariableValues.Count], data, 0, 0, puFormatters?[powerUnitVariableValues.Count]) : null);
            }

            var otherVariableValues = new List<IVariableValue>();

            var rowCount = _MaxRowCount;
            var commonReferenceRowArray = ReferenceListFromKeyValuePairList(commonReferences);

            // Batches advance by 30, and the last batch shrinks to what is left. For example, 65
            // references give batches of 30, 30 and 5, because at i = 60 the count 65 is below 90,
            // so rowCount becomes 5.
            for (var i = 0; i < commonReferences.Count; i += rowCount)
            {
                if (commonReferences.Count < i + rowCount)
                {
                    rowCount = commonReferences.Count - i;
                }

                var tmpReferences = commonReferenceRowArray.GetRange(i, rowCount);
                // Formatters are sliced with the same range so that tmpFormatters[e] lines up with
                // tmpReferences[e].
                var tmpFormatters = (List<string>) comFormatters?.GetRange(i, rowCount);

                var mtrs = new List<IMtrReference>();
                foreach (var reference in tmpReferences)
                {
                    // Non-IPMVReference references are cast to IMtrReference here.
                    mtrs.Add((IMtrReference)reference);
                }

                sbyte error;
                IList<ushort> dataTypeArray;
                IList<byte[]> dataArray;
                var mtrResult = _dataAccessObject.GetVariables(mtrs, out dataTypeArray, out dataArray, out error);

                if (mtrResult)
                {
                    // Unlike power unit reads, the data type of each value comes back from the
                    // data access object.
                    for (var e = 0; e < dataArray.Count; e++)
                    {
                        otherVariableValues.Add(CreateVariableValue(dataTypeArray[e], dataArray[e], 0, dataArray[e].Length,
                            tmpFormatters?[e], tmpReferences[e]));
                    }
                }
                else
                {
                    // When a whole batch fails, each reference is retried on its own, so one bad
                    // item doesn't blank the rest of the batch.
                    if (tmpReferences.Count > 1)
                    {
                        for (var e = 0; e < tmpReferences.Count; e++)
                        {
                            if (_dataAccessObject.GetVariables(new List<IMtrReference>() { (IMtrReference)tmpReferences[e] }, out dataTypeArray, out dataArray, out error))
                            {
                                otherVariableValues.Add(CreateVariableValue(dataTypeArray[0], dataArray[0],
                                0, dataArray[0].Length,
                                tmpFormatters?[e], tmpReferences[e]));
                            }
                            else
                            {
                                _loggingService.ErrorWithFormat("Error retrieving data from [module:{0}][table:{1}][row:{2}] - {3}",
                                    tmpReferences[e].Module, tmpReferences[e].Table, tmpReferences[e].Row, error);

                                return2.Ok = false;
                                return2.Error = ServiceErrorMapper.ToServiceError(error);
                                return2.ErrorCode = error;

                                // A null is still added so that otherVariableValues stays one
                                // entry per common reference, in order.
                                otherVariableValues.Add(null);
                            }
                        }
                    }
                    else
                    {
                        _loggingService.ErrorWithFormat("Error retrieving data from [module:{0}][table:{1}][row:{2}] - {3}",
                            tmpReferences[0].Module, tmpReferences[0].Table, tmpReferences[0].Row, error);

                        return2.Ok = false;
                        return2.Error = ServiceErrorMapper.ToServiceError(error);
                        return2.ErrorCode = error;

                        otherVariableValues.Add(null);
                    }
                }
            }

            // otherVariableValues and powerUnitVariableValues are in group order, and the stored
            // Key maps each back to its original index.
            for (var i = 0; i < commonReferences.Count; i++)
            {
                variableValues[commonReferences[i].Key] = otherVariableValues[i];
            }

            for (var j = 0; j < powerUnitReferences.Count; j++)
            {
                variableValues[powerUnitReferences[j].Key] = powerUnitVariableValues[j];
            }
            return2.Value = variableValues;
            return return2;
        }

        private List<IReference> ReferenceListFromKeyValuePairList(IList<KeyValuePair<int, IReference>> referenceKeyValuePairList)
        {
            var referenceArray = new List<IReference>();
            foreach (KeyValuePair<int, IReference> item in referenceKeyValuePairList)
            {
                referenceArray.Add(item.Value);
            }

            return referenceArray;
        }

        /// <summary>
        /// Sends ValueAsBinary to the power unit object or the data access object, chosen by the
        /// same ReferenceType test as reads.
        /// </summary>
        public IServiceReturn SetVariableValue(IReference reference, IVariableValue value)
        {
            sbyte error;
            return new ServiceResult
            {
                Ok =
                    reference.ReferenceType == typeof (IPMVReference)
                        ? _powerUnitObject.WritePowerData(reference, value.ValueAsBinary, out error)
                        : _dataAccessObject.SetVariableValue(reference, value.ValueAsBinary, out error),
                Error = ServiceErrorMapper.ToServiceError(error),
                ErrorCode = error
            };
        }

        public IServiceReturn<IReference> FindVariableReference(IMtnReference criteria)
        {
            var @return = new ServiceResult2<IReference>();

            List<IMtrReference> refrences;
            sbyte error;
            @return.Ok = _dataAccessObject.GetVariableMtrs(new[] {criteria}, out refrences, out error);
            @return.Error = ServiceErrorMapper.ToServiceError(error);
            @return.ErrorCode = error;

            var @return2 = @return;
            if (@return2.Ok)
            {
                // Only the first match returned for the criterion is used.
                @return2.Value = _referenceFactory.CreateHmiMtrReference(refrences[0].Module, refrences[0].Table,
                    refrences[0].Row);
            }
            return @return2;
        }

        public IServiceReturn<IList<IReference>> FindVariableReferences(IList<IMtnReference> criteria)
        {
            List<IMtrReference> references;
            sbyte error;
            var @return = new ServiceResult2<IList<IReference>>
            {
                Ok = _dataAccessObject.GetVariableMtrs(criteria, out references, out error),
                Error = ServiceErrorMapper.ToServiceError(error),
                ErrorCode = error
            };

            var variableReferences = new List<IReference>();

            // If the batch lookup fails, each criterion is looked up on its own and failures
            // become null entries. The returned Ok and error still describe the failed batch call.
            if (!@return.Ok)
            {
                foreach (var mtnCriterion in criteria)
                {
                    var result = FindVariableReference(mtnCriterion);
                    variableReferences.Add(result.Ok ? result.Value : null);
                }
            }
            else
            {
                foreach (var mtrCriterion in references)
                {
                    // Each match is rebuilt as a new HMI reference from its module, table and row.
                    variableReferences.Add(_referenceFactory.CreateHmiMtrReference(mtrCriterion.Module, mtrCriterion.Table,
                        mtrCriterion.Row));
                }
            }
            @return.Value = variableReferences;

            return @return;
        }

        public IVariableValue CreateVariableValue(ushort dataType, byte[] data = null, int offset = 0, int size = 0,
            string formatter = null, IReference reference = null)
        {
            // For data type 1000 with a reference, data is replaced by the parameter value read
            // for that reference.
            if (dataType == 1000)
            {
                if (reference != null)
                {
                    sbyte error;
                    var rslt = _parameterAccessObject.GetParameterValue(reference, size, out data, out error);
                }
            }
            // Non-reserved types become a StatusVariableValue, which handles the numeric formatter
            // codes; reserved types become a CompositeVariable. Both are built with dependent set
            // to true.
            return (!IecTypeTable.IsReservedType(dataType))
                ? new StatusVariableValue(dataType, _referenceFactory, VariableValueFormatterService, data, offset, true, size, formatter)
                : new CompositeVariable(dataType, VariableValueFormatterService, _referenceFactory, data, offset, true, size, formatter);
        }
    }
}
