using System;
using System.Collections.Generic;
using System.Linq;

using GARDEZO.Core.Common.Cache;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Parameter;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Variable.Formatting;

namespace App
{
	/// <summary>
	/// Implements the Variable Value service on VariableValue objects
	/// </summary>
	public class VariableValueService3 : IVariableValueService
	{
		/// <summary>
		/// The read only field for the variable object
		/// </summary>
		private readonly IVariableObject _variable;

		/// <summary>
		/// The read only field for the variable definition object
		/// </summary>
		private readonly IVariableDefinitionObject _variableDefinition;

		/// <summary>
		/// The read only field for the parameter definition object
		/// </summary>
		private readonly IParameterDefinitionObject _parameterDefinition;

		/// <summary>
		/// The read only field for the variable value formatter service
		/// </summary>
		private readonly IVariableValueFormatterService _formatter;

		/// <summary>
		/// The read only field for system parameter object
		/// </summary>
		private readonly ISystemParameterObject _systemParameterObject;

		/// <summary>
		/// The read only field for the vairable definition cache
		/// </summary>
		private readonly IDataCache<IReference, IVariableDefinition> _variableDefinitionCache;

		/// <summary>
		/// The read only field for the logger
		/// </summary>
		private readonly ILogger _logger;

		/// <summary>
		/// The read only field for the constainer flag
		/// </summary>
		private readonly bool _constainer;

		/// <summary>
		/// Initializes a new instance of the <see cref="VariableValueService3"/> class
		/// </summary>
		/// <param name="variable">The variable object</param>
		/// <param name="variableDefinition">The variable definition object</param>
		/// <param name="parameterDefinition">The parameter definition object</param>
		/// <param name="formatter">The variable value formatter service object</param>
		/// <param name="cacheFactory">The cache factory object</param>
		/// <param name="systemParameterObject">The system parameter object</param>
		/// <param name="logger">The logger object</param>
		/// <param name="constainer">The field for the container</param>
		public VariableValueService3(IVariableObject variable, IVariableDefinitionObject variableDefinition, IParameterDefinitionObject parameterDefinition, IVariableValueFormatterService formatter, IDataCacheFactory cacheFactory, ISystemParameterObject systemParameterObject, ILogger logger, bool constainer = false)
		{
			this._variable = variable;
			this._variableDefinition = variableDefinition;
			this._parameterDefinition = parameterDefinition;
			this._formatter = formatter;
			this._systemParameterObject = systemParameterObject;
			// Each service instance gets its own definition cache, so definitions found here are
			// never shared with other instances.
			this._variableDefinitionCache = cacheFactory.CreateReferenceCache<IVariableDefinition>();
			this._logger = logger;
			this._constainer = constainer;
		}

		/// <summary>
		/// Creates a variable value based on the specific data type
		/// </summary>
		/// <param name="dataType">The data type as <see cref="ushort"/></param>
		/// <param name="data">The data as <see cref="byte[]"/></param>
		/// <param name="offset">The offset as <see cref="int"/></param>
		/// <param name="size">The size as <see cref="int"/></param>
		/// <param name="formatter">The selected formatter as <see cref="string"/></param>
		/// <param name="reference">The reference for the variable value as <see cref="IReference"/></param>
		/// <returns>The <see cref="IVariableValue"/></returns>
		public IVariableValue CreateVariableValue(ushort dataType, byte[] data = null, int offset = 0, int size = 0, string formatter = null, IReference reference = null)
		{
			// Only system-index references get the factory-built value, keyed by the parameter
			// index. A null reference and every other kind fall through to a ChannelLabelValue.
			if (reference != null)
			{
				if (reference.IsSystemIndex)
				{
					return VariableValueFactory.CreateVariableValue(dataType, this._constainer, reference.Index, data, offset, size, formatter);
				}
			}

			return new ChannelLabelValue(dataType, this._constainer, data, offset, size, formatter);
		}

		/// <summary>
		/// Gets a variable value using the specific reference and (optionally) data type and formatter
		/// </summary>
		/// <param name="reference">The reference as <see cref="IReference"/></param>
		/// <param name="dataType">The data type as <see cref="ushort"/></param>
		/// <param name="formatter">The formatter as <see cref="string"/></param>
		/// <returns>The value as <see cref="IVariableValue"/></returns>
		public IServiceReturn<IVariableValue> GetVariableValue(IReference reference, ushort dataType = 0, string formatter = null)
		{
			// A data type of 0 means "unknown". It becomes a null list, which sends
			// GetVariableValues down its one-reference-at-a-time path.
			IList<ushort> dataTypes = null;
			if (dataType != 0)
			{
				dataTypes = new List<ushort>{ dataType };
			}

			IList<string> formatters = null;
			// A null formatter leaves the list null, so the format comes from the variable
			// definition instead.
			if (formatter != null)
			{
				formatters = new List<string>{ formatter };
			}

			var result = this.GetVariableValues(new List<IReference>{ reference }, dataTypes, formatters);
			// Value stays null when the batch failed. Otherwise only the first entry exists,
			// because exactly one reference was requested.
			return new ServiceResult2<IVariableValue>{ Value = result.Value == null ? null : result.Value[0], Ok = result.Ok, Error = result.Error, ErrorCode = result.ErrorCode, ErrorData = result.ErrorData };
		}

		/// <summary>
		/// Gets a number of variable values in a specific order using the collection of references, data types and formatters
		/// </summary>
		/// <param name="references">The collection of references as <see cref="IList{IReference}"/></param>
		/// <param name="dataTypes">The collection of data types as <see cref="IList{ushort}"/></param>
		/// <param name="formatters">The collection of formatters as <see cref="IList{string}"/></param>
		/// <returns>The values as <see cref="IList{IVariableValue}"/></returns>
		public IServiceReturn<IList<IVariableValue>> GetVariableValues(IList<IReference> references, IList<ushort> dataTypes = null, IList<string> formatters = null)
		{
			// The result starts as not ok, and every early return hands it back unchanged with
			// Error and ErrorCode unset.
			ServiceResult2<IList<IVariableValue>> result = new ServiceResult2<IList<IVariableValue>>{ Ok = false };

			// The length checks run before any device request, so a mismatched call throws without
			// touching the controller.
			if (formatters != null)
			{
				if (references.Count != formatters.Count)
				{
					throw new ArgumentException("The collection of references and formatters must contain the same amount of items", "formatters");
				}
			}

			IList<IVariableValue> values;
			if (dataTypes != null)
			{
				if (references.Count != dataTypes.Count)
				{
					throw new ArgumentException("The collection of references and data types must contain the same amount of items", "dataTypes");
				}

				// request all in one
				values = this.RequestVariableValues(references, dataTypes, formatters);
			}
			else
			{
				// the data type is unknown, so request 1 item at a time
				var localReferences = new List<IReference>();
				IList<IVariableValue> localValues = null;
				values = new List<IVariableValue>();

				// Each reference is requested alone, with the single-item list reused and cleared
				// every pass, so definitions supply the data type.
				for (int i = 0; i < references.Count; i++)
				{
					localReferences.Add(references[i]);
					IList<ushort> localDataTypes = null;
					IList<string> localFormatters = null;
					if (formatters != null && formatters[i] != null)
					{
						localFormatters = new List<string>{ formatters[i] };
						IVariableDefinition varDef = this.GetVariableDefinition(references[i]);
						if (varDef != null)
						{
							localDataTypes = new List<ushort>{ varDef.VarDefinition.DataType };
						}
					}

					localValues = this.RequestVariableValues(localReferences, localDataTypes, localFormatters);
					if (localValues != null)
					{
						if (localValues.Count > 0)
						{
							values.Add(localValues[0]);
						}
					}

					localReferences.Clear();
					// Returns not ok when any reference yields no value.
					if (values.Count != i + 1)
					{
						return result; // one failed, all fail
					}
				}
			}

			// A null list means a batch request to the device failed, so the whole call is
			// reported as failed.
			if (values == null)
			{
				return result;
			}

			result.Ok = true;
			result.Value = values;
			return result;
		}

		/// <summary>
		/// Sets the variable value
		/// </summary>
		/// <param name="reference">The reference as <see cref="IReference"/></param>
		/// <param name="value">The value as <see cref="IVariableValue"/></param>
		/// <returns>Just the ok in the <see cref="IServiceReturn"/></returns>
		public IServiceReturn SetVariableValue(IReference reference, IVariableValue value)
		{
			// Every failing branch returns the controller's raw code in ErrorCode and its mapped
			// meaning in Error.
			var result = new ServiceResult2<IVariableValue>{ Ok = false };

			byte errorCode;
			if (reference.ReferenceType == typeof(IIndexReference))
			{
				// System-index writes go to the system parameter object, and no error code is
				// taken from that call.
				if (reference.IsSystemIndex)
				{
					this._systemParameterObject.SetParameter(reference.Index, value);
				}
				else if (reference.Slot == 0)
				{
					if (!this._variable.SetValueByIndex(reference.Index, value, out errorCode))
					{
						result.Error = this.GetServiceError(errorCode);
						result.ErrorCode = errorCode;
						return result;
					}
				}
				else
				{
					if (!this._variable.SetValueToSlot(reference.Index, reference.Slot, value, out errorCode))
					{
						result.Error = this.GetServiceError(errorCode);
						result.ErrorCode = errorCode;
						return result;
					}
				}
			}
			else
			{
				if (!this._variable.SetValueById(reference.Id, value, out errorCode))
				{
					result.Error = this.GetServiceError(errorCode);
					result.ErrorCode = errorCode;
					return result;
				}
			}

			result.Ok = true;
			return result;
		}
		
		/// <summary>
		/// Finds a variable reference; not implemented
		/// </summary>
		/// <param name="criteria">The criteria reference as <see cref="IMtnReference"/></param>
		/// <returns>The found reference as <see cref="IReference"/> wrapped in the <see cref="IServiceReturn"/></returns>
		public IServiceReturn<IReference> FindVariableReference(IMtnReference criteria)
		{
			throw new NotImplementedException("We are likely never to need this because of the flaws in Motoman MotoPlus 7.5, but this is how it should work");
		}

		/// <summary>
		/// Finds variable references; not implemented
		/// </summary>
		/// <param name="criteria">The collection of criteria references as <see cref="IList{IMtnReference}"/></param>
		/// <returns>The collection of found references as <see cref="IList{IReference}"/> wrapped in the <see cref="IServiceReturn"/></returns>
		public IServiceReturn<IList<IReference>> FindVariableReferences(IList<IMtnReference> criteria)
		{
			throw new NotImplementedException("We are likely never to need this because of the flaws in Motoman MotoPlus 7.5, but this is how it should work");
		}

		/// <summary>
		/// Gets variable values using the specific references, data types and formatters
		/// </summary>
		/// <param name="references">The collection of references as <see cref="IList{IReference}"/></param>
		/// <param name="dataTypes">The collection of data types as <see cref="IList{ushort}"/></param>
		/// <param name="formatters">The collection of formatters as <see cref="IList{string}"/></param>
		/// <returns>The values as <see cref="IList{IVariableValue}"/></returns>
		private IList<IVariableValue> RequestVariableValues(IList<IReference> references, IList<ushort> dataTypes = null, IList<string> formatters = null)
		{
			// Requests are split into four groups: plain indexes, ids, system indexes and slotted
			// indexes. Each entry keeps the caller's position as its Key so results can be put
			// back in request order. For example, references [id, index, system] give keys 0, 1
			// and 2 in three different groups.
			var indexValueReferences = new List<KeyValuePair<int, IReference>>();
			var indexesToRequest = new List<KeyValuePair<int, short>>();
			var idsToRequest = new List<KeyValuePair<int, short>>();
			var systemIndexesToRequest = new List<KeyValuePair<int, short>>();
			IVariableValue[] values = new IVariableValue[references.Count];
			IList<IVariableValue> indexValues = null;
			IList<IVariableValue> idValues = null;
			IList<IVariableValue> systemIndexValues = null;
			IList<IVariableValue> indexValueValues = null;
			IList<ushort> indexDataTypes = null;
			if (dataTypes != null)
			{
				indexDataTypes = new List<ushort>();
			}

			// The formatter lists always exist, but the data type lists exist only when types were
			// passed in. The lists are created later when a definition supplies the type.
			IList<string> indexFormatters = new List<string>();
			IList<ushort> idDataTypes = null;
			if (dataTypes != null)
			{
				idDataTypes = new List<ushort>();
			}

			IList<string> idFormatters = new List<string>();
			IList<ushort> systemIndexDataTypes = null;
			if (dataTypes != null)
			{
				systemIndexDataTypes = new List<ushort>();
			}

			IList<ushort> indexValueDataTypes = null;
			if (dataTypes != null)
			{
				indexValueDataTypes = new List<ushort>();
			}

			IList<string> indexValueFormatters = new List<string>();
			for (int i = 0; i < references.Count; i++)
			{
				if (references[i].ReferenceType == typeof(IIndexReference))
				{
					if (references[i].IsSystemIndex)
					{
						systemIndexesToRequest.Add(new KeyValuePair<int, short>(i, references[i].Index));
						if (dataTypes != null)
						{
							systemIndexDataTypes.Add(dataTypes[i]);
						}
						else
						{
							IVariableDefinition varDef = this.GetVariableDefinition(references[i]);
							if (varDef != null)
							{
								if (systemIndexDataTypes == null)
								{
									systemIndexDataTypes = new List<ushort>();
								}

								systemIndexDataTypes.Add(varDef.VarDefinition.DataType);
							}
						}
					}
					else if (references[i].Slot == 0)
					{
						indexesToRequest.Add(new KeyValuePair<int, short>(i, references[i].Index));
						if (dataTypes != null)
						{
							indexDataTypes.Add(dataTypes[i]);
						}

						if (formatters != null)
						{
							indexFormatters.Add(formatters[i]);
						}
						else
						{
							// With no caller formatters, the data type and format are taken from
							// the cached definition of this reference.
							IVariableDefinition varDef = this.GetVariableDefinition(references[i]);
							if (varDef != null)
							{
								var format = varDef.VarDefinition.Format;
								if (indexDataTypes == null)
								{
									indexDataTypes = new List<ushort>();
								}

								indexDataTypes.Add(varDef.VarDefinition.DataType);
								// Format type 0 means the definition's Format value is itself the
								// formatter text. Other format types pass null here.
								if (varDef.VarDefinition.FormatType == 0)
								{
									indexFormatters.Add(format.ToString());
								}
								else
								{
									indexFormatters.Add(null);
								}
							}
							else
							{
								// With no definition, a null formatter is queued and no data type
								// is added.
								indexFormatters.Add(null);
							}
						}
					}
					else
					{
						// indexer from multiple slots
						indexValueReferences.Add(new KeyValuePair<int, IReference>(i, references[i]));
						if (dataTypes != null)
						{
							indexValueDataTypes.Add(dataTypes[i]);
						}

						if (formatters != null)
						{
							indexValueFormatters.Add(formatters[i]);
						}
						else
						{
							IVariableDefinition varDef = this.GetVariableDefinition(references[i]);
							if (varDef != null)
							{
								if (indexValueDataTypes == null)
								{
									indexValueDataTypes = new List<ushort>();
								}

								indexValueDataTypes.Add(varDef.VarDefinition.DataType);
								var format = varDef.VarDefinition.Format;
								if (varDef.VarDefinition.FormatType == 0)
								{
									indexValueFormatters.Add(format.ToString());
								}
								else
								{
									indexValueFormatters.Add(null);
								}
							}
							else
							{
								indexValueFormatters.Add(null);
							}
						}
					}
				}
				else
				{
					// Any non-index reference is grouped by its Id.
					idsToRequest.Add(new KeyValuePair<int, short>(i, references[i].Id));
					if (dataTypes != null)
					{
						idDataTypes.Add(dataTypes[i]);
					}

					if (formatters != null)
					{
						idFormatters.Add(formatters[i]);
					}
					else
					{
						IVariableDefinition varDef = this.GetVariableDefinition(references[i]);
						if (varDef != null)
						{
							if (idDataTypes == null)
							{
								idDataTypes = new List<ushort>();
							}

							idDataTypes.Add(varDef.VarDefinition.DataType);
							var format = varDef.VarDefinition.Format;
							if (varDef.VarDefinition.FormatType == 0)
							{
								idFormatters.Add(format.ToString());
							}
							else
							{
								idFormatters.Add(null);
							}
						}
						else
						{
							idFormatters.Add(null);
						}
					}
				}
			}

			if (indexesToRequest.Count != 0)
			{
				// A failed batch discards everything, because a partial reply could not be lined
				// up with the positions.
				if (!this._variable.GetValuesByIndexes(this.GetIndexes(indexesToRequest), out indexValues, indexDataTypes, indexFormatters))
				{
					return null; // if one fails then the whole thing fails, otherwise we would need to pad the response
				}
			}

			if (idsToRequest.Count != 0)
			{
				if (!this._variable.GetValuesByIds(this.GetIndexes(idsToRequest), out idValues, idDataTypes, idFormatters))
				{
					return null; // if one fails then the whole thing fails, otherwise we would need to pad the response
				}
			}

			// System parameters are read one by one, and GetParameter reports no failure.
			if (systemIndexesToRequest.Count != 0)
			{
				systemIndexValues = new List<IVariableValue>();

				var indexes = this.GetIndexes(systemIndexesToRequest);
				for (int i = 0; i < indexes.Count; i++)
				{
					// system parameters cannot fail
					if (systemIndexDataTypes == null || systemIndexDataTypes.Count <= i)
					{
						throw new InvalidOperationException("The amount of parameters does not match the amount of data types being fed to the collection");
					}

					IVariableValue value;
					this._systemParameterObject.GetParameter(indexes[i], systemIndexDataTypes[i], out value);
					systemIndexValues.Add(value);
				}
			}

			if (indexValueReferences.Count != 0)
			{
				indexValueValues = new List<IVariableValue>();

				var newReferences = this.GetReferences(indexValueReferences);
				for (int i = 0; i < newReferences.Count; i++)
				{
					// Slotted reads are made one at a time. A failed read leaves a null entry in
					// its position rather than failing the batch.
					indexValueValues.Add(this._variable.GetValueFromSlot(newReferences[i].Index, newReferences[i].Slot, out IVariableValue value, indexValueDataTypes != null && indexValueDataTypes.Count > i ? indexValueDataTypes[i] : (ushort)0, indexValueFormatters != null && indexValueFormatters.Count > i ? indexValueFormatters[i] : null) ? value : null);
				}
			}

			// Group results arrive in the same order the group was built, so entry i belongs at
			// the caller position in Key i.
			if (indexValues != null)
			{
				for (int i = 0; i < indexesToRequest.Count; i++)
				{
					values[indexesToRequest[i].Key] = indexValues[i];
				}
			}

			if (idValues != null)
			{
				for (int i = 0; i < idsToRequest.Count; i++)
				{
					values[idsToRequest[i].Key] = idValues[i];
				}
			}

			if (systemIndexValues != null)
			{
				for (int i = 0; i < systemIndexesToRequest.Count; i++)
				{
					values[systemIndexesToRequest[i].Key] = systemIndexValues[i];
				}
			}

			if (indexValueValues != null)
			{
				for (int i = 0; i < indexValueReferences.Count; i++)
				{
					values[indexValueReferences[i].Key] = indexValueValues[i];
				}
			}

			// Positions whose group was never requested stay null in the returned array.
			return values;
		}

		/// <summary>
		/// Gets the indexes for the given collection of positioned indexes
		/// </summary>
		/// <param name="values">The collection of positioned indexes</param>
		/// <returns>The collection of indexes</returns>
		private IList<short> GetIndexes(IList<KeyValuePair<int, short>> values)
		{
			// Positions are dropped but the order is kept, so a reply's entry i still matches Key
			// i of the source group.
			var indexes = new List<short>();
			foreach (var item in values)
			{
				indexes.Add(item.Value);
			}

			return indexes;
		}

		/// <summary>
		/// Gets the references for the given collection of index references
		/// </summary>
		/// <param name="values">The collection of index references</param>
		/// <returns>The collection of references</returns>
		private IList<IReference> GetReferences(IList<KeyValuePair<int, IReference>> values)
		{
			// The order is kept so entry i lines up with the Key of the same position.
			var references = new List<IReference>();
			foreach (var item in values)
			{
				references.Add(item.Value);
			}

			return references;
		}

		/// <summary>
		/// Gets the variable definition for the reference
		/// </summary>
		/// <param name="reference">The reference</param>
		/// <returns>The variable definition</returns>
		private IVariableDefinition GetVariableDefinition(IReference reference)
		{
			// This always yields exactly one entry, which may be null when no definition was
			// found.
			return this.GetVariableDefinitions(new List<IReference>{ reference })[0];
		}

		/// <summary>
		/// Gets the variable definitions for the collection of references
		/// </summary>
		/// <param name="references">The collection of references</param>
		/// <returns>The collection of variable definitions</returns>
		private IList<IVariableDefinition> GetVariableDefinitions(IList<IReference> references)
		{
			var variableDefinitions = new List<IVariableDefinition>();
			foreach (var reference in references)
			{
				// The cache is checked first. Only successful lookups are cached, so a reference
				// with no definition is looked up again on every call.
				var variableDefinition = this._variableDefinitionCache.GetValueFromCache(reference);
				if (variableDefinition != null)
				{
					variableDefinitions.Add(variableDefinition);
				}
				else
				{
					if (reference.ReferenceType == typeof(IIndexReference))
					{
						// Variable definitions take precedence. A parameter definition is tried
						// only when no variable definition exists for the index and slot.
						if (this._variableDefinition.GetVariableDefinitionByIndex(reference.Index, out variableDefinition, reference.Slot))
						{
							this._variableDefinitionCache.AddValueToCache(reference, variableDefinition);
							variableDefinitions.Add(variableDefinition);
						}
						else if (this._parameterDefinition.GetParameterDefinitionByIndex((ushort)reference.Index, out var parameterDefinition, reference.Slot))
						{
							this._variableDefinitionCache.AddValueToCache(reference, parameterDefinition);
							variableDefinitions.Add(parameterDefinition);
						}
						else
						{
							// A null is added so the output stays the same length as the input and
							// aligned with it.
							variableDefinitions.Add(null);
						}
					}
					else
					{
						// Id lookups carry no slot, unlike the index branch.
						if (this._variableDefinition.GetVariableDefinitionById(reference.Id, out variableDefinition))
						{
							this._variableDefinitionCache.AddValueToCache(reference, variableDefinition);
							variableDefinitions.Add(variableDefinition);
						}
						else if (this._parameterDefinition.GetParameterDefinitionById((ushort)reference.Id, out var parameterDefinition))
						{
							this._variableDefinitionCache.AddValueToCache(reference, parameterDefinition);
							variableDefinitions.Add(parameterDefinition);
						}
						else
						{
							variableDefinitions.Add(null);
						}
					}
				}
			}

			return variableDefinitions;
		}

		/// <summary>
		/// Gets the service error from the Error Code
		/// </summary>
		/// <param name="errorCode">The coode</param>
		/// <returns>The service error</returns>
		private ServiceError GetServiceError(byte errorCode)
		{
			// Controller codes 1 to 11 map to specific errors. Every other value, 0 included, maps
			// to Unknown.
			switch (errorCode)
			{
				case 1:
					return ServiceError.ValueLocked;
				case 2:
					return ServiceError.IdNotFound;
				case 3:
					return ServiceError.NotParameter;
				case 4:
					return ServiceError.ValueIsPasswordProtected;
				case 5:
					return ServiceError.EepromError;
				case 6:
					return ServiceError.NoSlotFound;
				case 7:
					return ServiceError.UnknownType;
				case 8:
					return ServiceError.ValueIsOutOfRange;
				case 9:
					return ServiceError.DataLengthError;
				case 10:
					return ServiceError.UnknownClass;
				case 11:
					return ServiceError.UnknownCommand;
				default:
					return ServiceError.Unknown;
			}
		}
	}
}
