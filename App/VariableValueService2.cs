/*
 * Reads and writes drive parameters through the parameter transport service and wraps the raw
 * bytes it returns in formatted variable values. GetVariableValue chooses between a single read at
 * the reference's parameter index and a loop over every instance from 0 to LastParameterIndex,
 * which collects the results into a group. GetVariableValues calls GetVariableValue once per
 * reference, and SetVariableValue writes one value back. The logEnabled flag fixed at construction
 * is passed as the trace argument to every FormattedVariable built here.
 */
using App;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Transport.FC.Parameter;
using GARDEZO.Core.Variable;
using System;
using System.Collections.Generic;

namespace App
{
	/// <summary>
	/// Class VariableValueService2.
	/// </summary>
	/// <seealso cref="GARDEZO.Core.Variable.IVariableValueService" />
	public class VariableValueService2 : IVariableValueService
    {
        /// <summary>
        /// The parameter service
        /// </summary>
        readonly IFcParameterService fcParameterService;

        /// <summary>
        /// The log
        /// </summary>
        readonly ILogger logger;

        /// <summary>
        /// The log enabled
        /// </summary>
        readonly bool logEnabled;

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableValueService2" /> class.
        /// </summary>
        /// <param name="fcParameterService">The parameter service.</param>
        /// <param name="logger">The log.</param>
        /// <param name="logEnabled">if set to <c>true</c> [log enabled].</param>
        public VariableValueService2(IFcParameterService fcParameterService, ILogger logger, bool logEnabled = false)
        {
            this.fcParameterService = fcParameterService;
            this.logger = logger;
            this.logEnabled = logEnabled;
        }

		/// <summary>
		/// Creates the variable value.
		/// </summary>
		/// <param name="dataType">Type of the data.</param>
		/// <param name="data">The data.</param>
		/// <param name="offset">The offset.</param>
		/// <param name="size">The size.</param>
		/// <param name="formatter">The formatter.</param>
		/// <param name="reference">The reference.</param>
		/// <returns>IVariableValue.</returns>
		public IVariableValue CreateVariableValue(ushort dataType, byte[] data = null, int offset = 0, int size = 0, string formatter = null, IReference reference = null)
        {
            // Builds a value from caller-supplied bytes without any transport read, and the
            // variable is always created with a null reference.
            return new FormattedVariable(dataType: dataType, trace: logEnabled, data: data,
                offset: offset, size: size, formatter: formatter, reference: null);
        }

		/// <summary>
		/// Gets the variable value.
		/// </summary>
		/// <param name="reference">The reference.</param>
		/// <param name="dataType">Type of the data.</param>
		/// <param name="formatter">The formatter.</param>
		/// <returns>IVariableValue.</returns>
		public IServiceReturn<IVariableValue> GetVariableValue(IReference reference, ushort dataType = 0,
            string formatter = null)
        {
            // A LastParameterIndex above zero makes this an array read. For example, a value of 3
            // issues four reads, for instances 0, 1, 2 and 3. A value of 0 falls through to the
            // single read at ParameterIndex.
            if (reference.LastParameterIndex > 0)
            {
                List<FormattedVariable> variables = new List<FormattedVariable>();
                // The counter is a byte, so it can never exceed 255. When LastParameterIndex is
                // 255, the test i <= 255 is always true, and the loop relies on the break below to
                // end.
                for (byte i = 0; i <= reference.LastParameterIndex; ++i)
                {
                    IFcReturn response = fcParameterService.ReadParameterValue(
                        new FcParameter(
                            parameterId: reference.ParameterOrMenuNumber,
                            instance: i,
                            dataType: (byte)dataType));
                    if (response.Ok)
                    {
                        int size = 0;
                        // Only text types record the raw length as the size; every other type
                        // keeps a size of 0.
                        if (DataCodec.IsTextType(dataType))
                        {
                            if (null != response.RawValue)
                            {
                                size = response.RawValue.Length;
                            }
                        }
                        variables.Add(new FormattedVariable(dataType, logEnabled,
                            response.RawValue, size: size, formatter: formatter,
                            reference: null));
                    }
                    else
                    {
                        // The first failing instance aborts the whole array read and discards the
                        // instances already read. The transport error is narrowed to a byte.
                        return new ServiceResult2<IVariableValue> { Ok = false, ErrorCode = (byte)response.Error };
                    }
                    // Stops after instance 255, because ++i would otherwise wrap the byte back to
                    // 0 and the loop would never end.
                    if (i == byte.MaxValue)
                    {
                        break;
                    }
                }
                // On success, each instance appears in read order inside one VariableValueGroup.
                return new ServiceResult2<IVariableValue>
                {
                    Ok = true,
                    Value = new VariableValueGroup(variables),
                };
            }
            // Non-array read of just the instance named by ParameterIndex.
            IFcReturn fcResponse = fcParameterService.ReadParameterValue(
                new FcParameter(
                    parameterId: reference.ParameterOrMenuNumber,
                    instance: reference.ParameterIndex,
                    dataType: (byte)dataType));
            if (fcResponse.Ok)
            {
                int size = 0;
                // Same sizing rule as the array path, with the null check folded into one
                // condition.
                if (DataCodec.IsTextType(dataType) && null != fcResponse.RawValue)
                {
                    size = fcResponse.RawValue.Length;
                }
                return new ServiceResult2<IVariableValue>
                {
                    Ok = true,
                    Value = new FormattedVariable(dataType, logEnabled,
                    fcResponse.RawValue, size: size, formatter: formatter)
                };
            }
            return new ServiceResult2<IVariableValue> { Ok = false, ErrorCode = (byte)fcResponse.Error };
        }

		/// <summary>
		/// Gets the variable values.
		/// </summary>
		/// <param name="references">The references.</param>
		/// <param name="dataTypes">The data types.</param>
		/// <param name="formatters">The formatters.</param>
		/// <returns>IList&lt;IVariableValue&gt;.</returns>
		public IServiceReturn<IList<IVariableValue>> GetVariableValues(IList<IReference> references,
            IList<ushort> dataTypes = null, IList<string> formatters = null)
        {
            List<IVariableValue> variableValues = new List<IVariableValue>();
            // Output entries line up one-to-one with references, so entry i always belongs to
            // references[i].
            for (int i = 0; i < references.Count; ++i)
            {
                try
                {
                    // Value is taken without checking Ok, so a failed read adds whatever Value
                    // that result carries. When dataTypes or formatters are given, they must be at
                    // least as long as references. Otherwise the indexer throws, and the catch
                    // below handles it like any other failure.
                    IVariableValue t = GetVariableValue(references[i],
                        null ==
                        dataTypes
                            ? (ushort)0
                            : dataTypes[i],
                        null == formatters ? null : formatters[i]).Value;
                    variableValues.Add(t);
                }
                catch (Exception ex)
                {
                    logger.Error(EncodedStrings.DecodeString(68774) +
                        string.Format(EncodedStrings.DecodeString(48600), (object)references[i].ParameterOrMenuNumber), ex);
                    // A null placeholder keeps the list aligned with references after an
                    // exception.
                    variableValues.Add(null);
                }
            }
            // Ok is always true here, even if some entries are null, so callers must check each
            // entry.
            return new ServiceResult2<IList<IVariableValue>> { Ok = true, Value = variableValues };
        }

		/// <summary>
		/// Sets the variable value.
		/// </summary>
		/// <param name="reference">The reference.</param>
		/// <param name="value">The value.</param>
		public IServiceReturn SetVariableValue(IReference reference, IVariableValue value)
        {
            // Sends both the text form of UnformattedValue and the ValueAsBinary bytes. A null
            // UnformattedValue throws a NullReferenceException at the ToString call, before
            // anything is written.
            IFcReturn response = fcParameterService.WriteParameterValue(
                new FcParameter(
                    parameterId: reference.ParameterOrMenuNumber,
                    instance: reference.ParameterIndex,
                    dataType: (byte)value.DataType),
                    value: value.UnformattedValue.ToString(), rawData: value.ValueAsBinary);
            // Carries no Value; only Ok and the byte-narrowed error code are meaningful to the
            // caller.
            return new ServiceResult2<IVariableValue>
            {
                Ok = response.Ok,
                ErrorCode = (byte)response.Error
            };
        }

        /// <summary>
        /// Finds the variable reference.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        /// <returns>IServiceReturn&lt;IReference&gt;.</returns>
        /// <exception cref="NotImplementedException"></exception>
        public IServiceReturn<IReference> FindVariableReference(IMtnReference criteria)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Finds the variable references.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        /// <returns>IServiceReturn&lt;IList&lt;IReference&gt;&gt;.</returns>
        /// <exception cref="NotImplementedException"></exception>
        public IServiceReturn<IList<IReference>> FindVariableReferences(IList<IMtnReference> criteria)
        {
            throw new NotImplementedException();
        }
    }
}
