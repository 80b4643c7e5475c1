/*
 * Reads and writes drive parameter values through a cached data-model service and turns raw read
 * responses into formatted variable values. GetVariableValues is the main path: it collects
 * parameter numbers, looks up each one's index information, expands whole-array and index-range
 * references into one reference per index, reads them in batches of 12, then walks the responses
 * back into single values or groups. Index information and index texts are fetched in batches of
 * 100 and kept in per-service caches keyed by parameter number. Name-based lookups throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Cache;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.DataModel;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Variable.Formatting;

namespace App
{
	public class VariableValueService : GARDEZO.Core.Variable.IVariableValueService
	{
		private readonly ICachedDDCPDataModelService _dataModelService;

		private readonly IReferenceFactory _referenceFactory;

		private readonly ILogger _logger;

		/// <summary>
		/// Passed unchanged into every FormattedVariable this service creates.
		/// </summary>
		private readonly bool _valueOption;

		private readonly IDataCache<ushort, IParameterIndexTexts> _indexTextsCache;

		private readonly IDataCache<ushort, IParameterIndices> _indicesCache;

		public VariableValueService(ICachedDDCPDataModelService dataModelService, IDataCacheFactory cacheFactory, IReferenceFactory referenceFactory, ILogger logger, bool valueOption = true)
		{
			_dataModelService = dataModelService;
			_referenceFactory = referenceFactory;
			_logger = logger;
			_valueOption = valueOption;
			_indexTextsCache = cacheFactory.CreateCache<ushort, IParameterIndexTexts>();
			_indicesCache = cacheFactory.CreateCache<ushort, IParameterIndices>();
		}

		public IVariableValue CreateVariableValue(ushort dataType, byte[] data = null, int offset = 0, int size = 0, string formatter = null, IReference reference = null)
		{
			return new FormattedVariable(dataType, _valueOption, data, offset, size, formatter, null);
		}

		public IServiceReturn<IVariableValue> GetVariableValue(IReference reference, ushort dataType = 0, string formatter = null)
		{
			// Delegates to the batch path with a one-element list, so the result is the first
			// element of that list.
			IServiceReturn<IList<IVariableValue>> result = GetVariableValues(new List<IReference>
			{
				reference
			});
			return new ServiceResult2<IVariableValue>
			{
				Ok = result.Ok,
				Value = result.Value[0]
			};
		}

		private IList<IParameterReadResponse> ReadParameterValues(List<IFcReference> references)
		{
			List<IParameterReadResponse> responses = new List<IParameterReadResponse>();
			// Requests go out at most 12 references at a time; 30 references become calls of 12,
			// 12 and 6, appended in request order so response positions match the reference list.
			for (int start = 0; start < references.Count; start += 12)
			{
				int count = 12;
				if (references.Count - start < count)
				{
					count = references.Count - start;
				}
				IList<IParameterReadResponse> chunk = _dataModelService.ReadParameterValues(references.GetRange(start, count));
				responses.AddRange(chunk);
			}
			return responses;
		}

		public IServiceReturn<IList<IVariableValue>> GetVariableValues(IList<IReference> references, IList<ushort> dataTypes = null, IList<string> formatters = null)
		{
			List<ushort> parameterNumbers = new List<ushort>();
			using (IEnumerator<IReference> enumerator = references.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IReference current = enumerator.Current;
					parameterNumbers.Add(current.ParameterOrMenuNumber);
				}
			}
			// Fetched once for all references; the final loop indexes this list by referenceIndex,
			// so it relies on it keeping the input order.
			IList<IParameterIndices> indices = GetParameterIndices(parameterNumbers);
			List<IFcReference> fcReferences = new List<IFcReference>();
			using (IEnumerator<IReference> enumerator2 = references.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					IReference reference = enumerator2.Current;
					if (reference.AllIndices)
					{
						IParameterIndices parameterIndices = GetParameterIndices(new List<ushort>
						{
							reference.ParameterOrMenuNumber
						})[0];
						// A whole-array reference is expanded only when its index info has error
						// code 255 and more than one array index; otherwise it falls through and
						// is handled as a range or single reference.
						if (parameterIndices.ErrorCode == 255 && parameterIndices.NumberOfArrayIndices > 1)
						{
							for (int index = 0; index < parameterIndices.NumberOfArrayIndices; index++)
							{
								// Each index becomes its own reference with the setup copied, so a
								// parameter with 4 array indices adds entries for indices 0 to 3.
								fcReferences.Add((IFcReference)_referenceFactory.CreateDdcpReference(reference.ParameterOrMenuNumber, (byte)index, reference.ParameterSetup, 0, false));
							}
							continue;
						}
					}
					if (reference.LastParameterIndex != 0)
					{
						// The range is inclusive: ParameterIndex 2 with LastParameterIndex 4
						// yields references for indices 2, 3 and 4; a LastParameterIndex of 0
						// means no range.
						for (int i = reference.ParameterIndex; i < reference.LastParameterIndex + 1; i++)
						{
							fcReferences.Add((IFcReference)_referenceFactory.CreateDdcpReference(reference.ParameterOrMenuNumber, (byte)i, reference.ParameterSetup, 0, false));
						}
					}
					else
					{
						// A plain reference is passed on by cast, so it must already be an
						// IFcReference.
						fcReferences.Add((IFcReference)reference);
					}
				}
			}
			IList<IParameterReadResponse> responses = ReadParameterValues(fcReferences);
			IList<IParameterIndexTexts> indexTexts = GetParameterIndexTexts(parameterNumbers);
			List<IVariableValue> list = new List<IVariableValue>();
			// responseIndex follows the expanded references and their responses, while
			// referenceIndex follows the caller's references with their indices and texts; the two
			// drift apart as soon as any reference expands.
			int responseIndex = 0;
			int referenceIndex = 0;
			using (IEnumerator<IReference> enumerator3 = references.GetEnumerator())
			{
				while (enumerator3.MoveNext())
				{
					IReference reference = enumerator3.Current;
					if (reference.AllIndices)
					{
						IParameterIndices parameterIndices = indices[referenceIndex];
						// This repeats the test used in the expansion loop, so exactly as many
						// responses are consumed here as were requested there.
						if (parameterIndices.ErrorCode == 255 && parameterIndices.NumberOfArrayIndices > 1)
						{
							List<FormattedVariable> elements = new List<FormattedVariable>(indices[referenceIndex].NumberOfArrayIndices);
							for (int j = 0; j < indices[referenceIndex].NumberOfArrayIndices; j++)
							{
								elements.Add(CreateFormattedVariable(responses[responseIndex], indexTexts[referenceIndex], j));
								responseIndex++;
							}
							// The group takes its data type from the last response consumed.
							list.Add(new VariableValueGroup(elements, responses[responseIndex - 1].DataType, parameterIndices, reference.ParameterIndex));
							referenceIndex++;
							continue;
						}
					}
					if (reference.LastParameterIndex != 0)
					{
						List<FormattedVariable> elements = new List<FormattedVariable>(reference.LastParameterIndex + 1);
						for (int k = reference.ParameterIndex; k < reference.LastParameterIndex + 1; k++)
						{
							elements.Add(CreateFormattedVariable(responses[responseIndex], indexTexts[referenceIndex], k));
							responseIndex++;
						}
						IParameterIndices rangeIndices = indices[referenceIndex];
						// Index information is kept with the range group only when its error code
						// is 255; otherwise the group gets null.
						if (rangeIndices.ErrorCode != 255)
						{
							rangeIndices = null;
						}
						list.Add(new VariableValueGroup(elements, responses[responseIndex - 1].DataType, rangeIndices, reference.ParameterIndex));
						referenceIndex++;
						continue;
					}
					// The parameter index of the reference actually sent picks which index text
					// applies.
					list.Add(CreateFormattedVariable(responses[responseIndex], indexTexts[referenceIndex], fcReferences[responseIndex].ParameterIndex));
					responseIndex++;
					referenceIndex++;
				}
				return new ServiceResult2<IList<IVariableValue>>
				{
					Ok = true,
					Value = list
				};
			}
		}

		private FormattedVariable CreateFormattedVariable(IParameterReadResponse response, IParameterIndexTexts indexTexts, int arrayIndex = 0)
		{
			int size = 0;
			// Only text data types get a size from the message length; every other type passes
			// size 0.
			if (DataCodec.IsTextType(response.DataType) && response.MessageData != null)
			{
				size = response.MessageData.Length;
			}
			string text = null;
			// A per-index text is attached only when the texts have error code 255 and cover
			// arrayIndex; otherwise the text stays null.
			if (indexTexts.ErrorCode == 255 && indexTexts.NumberOfArrayIndices > arrayIndex)
			{
				text = indexTexts.AdditionalTexts[arrayIndex].Text;
			}
			return new FormattedVariable(response.DataType, _valueOption, response.MessageData, 0, size, null, text);
		}

		/// <summary>
		/// A DDCP drive has no variable names to search.
		/// </summary>
		public IServiceReturn<IReference> FindVariableReference(IMtnReference criteria)
		{
			throw new NotSupportedException();
		}

		public IServiceReturn<IList<IReference>> FindVariableReferences(IList<IMtnReference> criteria)
		{
			throw new NotSupportedException();
		}

		public IServiceReturn SetVariableValue(IReference reference, IVariableValue value)
		{
			byte[] array = value.ValueAsBinary;
			// An empty binary value of data type 9 is sent as a single zero byte instead of no
			// bytes.
			if (value.DataType == 9 && array.Length == 0)
			{
				array = new byte[1];
			}
			ParameterError parameterError = _dataModelService.WriteParamaterValue(reference, array);
			// Success means exactly ParameterError.NoError, and the enum value is also returned as
			// the error code.
			return new ServiceResult
			{
				Ok = (parameterError == ParameterError.NoError),
				ErrorCode = (short)parameterError
			};
		}

		private IList<IParameterIndexTexts> GetParameterIndexTexts(IList<ushort> parameterNumbers)
		{
			List<IParameterIndexTexts> list = new List<IParameterIndexTexts>();
			// The cache is used all-or-nothing: one missing number discards what was found and
			// refetches the whole list, so the result follows input order as long as the service
			// returns one entry per number.
			bool allCached = true;
			foreach (ushort parameterNumber in parameterNumbers)
			{
				IParameterIndexTexts cached = _indexTextsCache.GetValueFromCache(parameterNumber);
				if (cached == null)
				{
					allCached = false;
					break;
				}
				list.Add(cached);
			}
			if (!allCached)
			{
				list = new List<IParameterIndexTexts>();
				IEnumerable<List<ushort>> chunks = SplitIntoChunks(new List<ushort>(parameterNumbers));
				int offset = 0;
				using (IEnumerator<List<ushort>> enumerator = chunks.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						List<ushort> chunk = enumerator.Current;
						list.AddRange(_dataModelService.GetParameterIndexTexts(chunk));
						for (int i = 0; i < chunk.Count; i++)
						{
							// Each fetched entry is cached under its number, pairing chunk[i] with
							// its position offset + i in the combined list.
							_indexTextsCache.AddValueToCache(chunk[i], list[offset + i]);
						}
						offset += chunk.Count;
					}
					return list;
				}
			}
			return list;
		}

		private IList<IParameterIndices> GetParameterIndices(IList<ushort> parameterNumbers)
		{
			List<IParameterIndices> list = new List<IParameterIndices>();
			bool allCached = true;
			using (IEnumerator<ushort> enumerator = parameterNumbers.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ushort parameterNumber = enumerator.Current;
					IParameterIndices cached = _indicesCache.GetValueFromCache(parameterNumber);
					if (cached == null)
					{
						allCached = false;
						break;
					}
					list.Add(cached);
				}
			}
			if (!allCached)
			{
				list = new List<IParameterIndices>();
				IEnumerable<List<ushort>> chunks = SplitIntoChunks(new List<ushort>(parameterNumbers));
				int offset = 0;
				using (IEnumerator<List<ushort>> enumerator2 = chunks.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						List<ushort> chunk = enumerator2.Current;
						list.AddRange(_dataModelService.GetParameterIndices(chunk));
						for (int i = 0; i < chunk.Count; i++)
						{
							// Numbers 2500 to 2599 are never cached (2513 / 100 = 25), so any list
							// containing one misses the cache and is refetched in full on every
							// call.
							if (chunk[i] / 100 != 25)
							{
								_indicesCache.AddValueToCache(chunk[i], list[offset + i]);
							}
						}
						offset += chunk.Count;
					}
					return list;
				}
			}
			return list;
		}

		private static IEnumerable<List<T>> SplitIntoChunks<T>(List<T> source, int chunkSize = 100)
		{
			// 250 items give chunks of 100, 100 and 50; an empty list yields no chunks.
			for (int start = 0; start < source.Count; start += chunkSize)
			{
				yield return source.GetRange(start, System.Math.Min(chunkSize, source.Count - start));
			}
		}
	}
}
