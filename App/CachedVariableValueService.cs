using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;


namespace App {
using GARDEZO.Core.Variable;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Cache;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Return;

    /// <summary>
    /// Keeps track of the variable values read from and written to an underlying variable value service
    /// </summary>
    public class CachedVariableValueService : IVariableValueCacheOwner, ICachedVariableValueService
    {
        #region Class Members

        private readonly IDataCache<IReference, IVariableValue> dataCache;
        private readonly IVariableValueService variableValueService;
        private readonly ILogger logger;

        #endregion

        #region The Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CachedVariableValueService(IDataCacheFactory cache
                                  , IVariableValueService service
                                  , ILogger logger)
        {
            // The cache comes from the factory once and is kept for the life of this service;
            // values are keyed by reference.
            dataCache = cache.CreateReferenceCache<IVariableValue>();
            variableValueService = service;
            this.logger = logger;
        }

        #endregion

        #region ICachedVariableValueService Members

        /// <summary>
        /// Cache
        /// <para/>
        /// Gets the data cache for this class
        /// </summary>
        public IDataCache<IReference, IVariableValue> Cache
        {
            get { return dataCache; }
        }

        /// <summary>
        /// ClearCache
        /// <para/>
        /// Clears the cache
        /// </summary>
        public void ClearCache()
        {
            dataCache.ClearValuesFromCache();
        }

        /// <summary>
        /// RemoveVariableValueFromCache
        /// <para/>
        /// Removes the <see cref="IVariableValue"/> at the specifed <see cref="IReference"/>
        /// </summary>
        /// <param name="index">The variable to remove</param>
        public void RemoveVariableValueFromCache(IReference index)
        {
            dataCache.ClearValueFromCache(index);
        }

        /// <summary>
        /// RemoveVariableValuesFromCache
        /// <para/>
        /// Removes the values of the <see cref="IVariableValue"/> at the spcified <see cref="IReference"/>s
        /// </summary>
        /// <param name="indexes">The list of variables to remove values for</param>
        public void RemoveVariableValuesFromCache(IList<IReference> indexes)
        {
            foreach (var reference in indexes)
            {
                dataCache.ClearValueFromCache(reference);
            }
        }


        /// <summary>
        /// Returns a cached value wrapped as a successful result without contacting the service; on
        /// a miss it reads through GetVariableValue, which also caches a successful read.
        /// </summary>
        public IServiceReturn<IVariableValue> GetCachedVariableValue(IReference index, ushort dataType = 0, string formatter = null)
        {
            IVariableValue value = dataCache.GetValueFromCache(index);
            // A null from the cache counts as a miss, so a null stored against a reference is
            // fetched again on every call.
            if (value == null)
            {
                return GetVariableValue(index, dataType, formatter);
            }
            else
            {
                IServiceReturn<IVariableValue> ret = new ServiceResult2<IVariableValue>()
                {
                    Ok = true,
                    Value = value
                };

                return ret;
            }
        }


        /// <summary>
        /// GetCachedVariableValues
        /// <para/>
        /// Gets the value of the <see cref="IVariableValue"/>s at the supplied <see cref="IReference"/>s from the internal cache
        /// <para/>
        /// If the data is not in the cache then the data will be read from the underlying storage and the cache updated
        /// </summary>
        /// <param name="indexes">A list of references to variables in the enterprise</param>
        public IList<IVariableValue> GetCachedVariableValues(IList<IReference> indexes, IList<ushort> dataTypes = null, IList<string> formatters = null)
        {
            // Only references missing from the cache are sent to the service, each at most once,
            // so one batch read covers every miss.
            List<IReference> reqs = new List<IReference>();

            List<ushort> types = null;
            List<string> formats = null;

            if (dataTypes != null)
            {
                types = new List<ushort>();
            }

            if (formatters != null)
            {
                formats = new List<string>();
            }

            // The loop index is used into dataTypes and formatters, so when they are supplied they
            // must be at least as long as indexes and in the same order.
            for (int i = 0; i < indexes.Count; i++)
            {
                IReference r = indexes[i];
                if (dataCache.GetValueFromCache(r) == null)
                {
                    // Duplicate references are sent only once; the type and formatter of the first
                    // occurrence are the ones used.
                    if (!reqs.Contains(r))
                    {
                        reqs.Add(r);
                        if (types != null) { types.Add(dataTypes[i]); }
                        if (formats != null) { formats.Add(formatters[i]); }
                    }
                }
            }

            // With every reference already cached, or an empty input list, the service is not
            // called at all.
            if (reqs.Count > 0)
            {
                // The batch result is ignored here; on failure nothing is cached and the lookup
                // below yields null for those references.
                GetVariableValues(reqs, types, formats);
            }

            // The result has one entry per input reference in input order, duplicates included,
            // and null where the value could not be read.
            List<IVariableValue> vals = new List<IVariableValue>();
            foreach (var referance in indexes)
            {
                vals.Add(dataCache.GetValueFromCache(referance));
            }
            return vals;
        }


        #endregion

        #region IVariableValueService Members

        /// <summary>
        /// Creating a value only forwards to the service and does not touch the cache.
        /// </summary>
        public IVariableValue CreateVariableValue(ushort dataType, byte[] data = null, int offset = 0, int size = 0, string formatter = null, IReference reference = null)
        {
            return variableValueService.CreateVariableValue(dataType, data, offset, size, formatter, reference);
        }

        /// <summary>
        /// GetVariableValue
        /// <para/>
        /// Gets the value of the <see cref="IVariableValue"/> with the <see cref="IReference"/>
        /// <para/>
        /// This method will set the its value in the interal cache
        /// </summary>
        /// <param name="index">A reference to a variable in the enterprise</param>
        /// <param name="dataType">The expected type of the variable</param>
        /// <param name="formatter">The formatter passed on to the underlying service</param>
        public IServiceReturn<IVariableValue> GetVariableValue(IReference index, ushort dataType = 0, string formatter = null)
        {
            IServiceReturn<IVariableValue> ret = variableValueService.GetVariableValue(index, dataType, formatter);
            if (ret.Ok)
            {
                // Only a successful read is cached, so a failed read leaves any earlier cached
                // value in place.
                dataCache.AddValueToCache(index, ret.Value);
            }
            return ret;
        }

        /// <summary>
        /// GetVariableValues
        /// <para/>
        /// Gets the value of the <see cref="IVariableValue"/>s with the supplied <see cref="IReference"/>s
        /// <para/>
        /// This method will set the its value in the interal cache
        /// </summary>
        /// <param name="indexes">A list of references to variables in the enterprise</param>
        /// <param name="dataTypes">A list of expected data types for each of the variables, can be null</param>
        /// <param name="formatters">The formatters passed on to the underlying service</param>
        public IServiceReturn<IList<IVariableValue>> GetVariableValues(IList<IReference> indexes, IList<ushort> dataTypes = null, IList<string> formatters = null)
        {
            IServiceReturn<IList<IVariableValue>> resp = variableValueService.GetVariableValues(indexes, dataTypes, formatters);
            if (resp.Ok)
            {
                // Assumes a successful batch returns one value per reference in the same order; a
                // shorter Value list would throw here.
                for (int i = 0; i < indexes.Count; i++)
                {
                    dataCache.AddValueToCache(indexes[i], resp.Value[i]);
                }
            }
            return resp;
        }

        /// <summary>
        /// SetVariableValue
        /// <para/>
        /// Sets the value of the <see cref="IVariableValue"/> at the specified <see cref="IReference"/> index
        /// <para/>
        /// This method will set the its value in the interal cache
        /// </summary>
        public IServiceReturn SetVariableValue(IReference index, IVariableValue value)
        {
            IServiceReturn resp = variableValueService.SetVariableValue(index, value);
            // The cache is updated only after the service accepts the write, so a failed write
            // never changes what callers see in the cache.
            if (!resp.Ok)
            {
                return resp;
            }
            // The caller's own value object is stored, so later changes to it also change the
            // cached value.
            dataCache.AddValueToCache(index, value);
            return resp;
        }

        /// <summary>
        /// Reference lookups are passed straight through and are not cached.
        /// </summary>
        public IServiceReturn<IReference> FindVariableReference(IMtnReference criteria)
        {
            return variableValueService.FindVariableReference(criteria);
        }

        public IServiceReturn<IList<IReference>> FindVariableReferences(IList<IMtnReference> criteria)
        {
            return variableValueService.FindVariableReferences(criteria);
        }

        #endregion

    }

}
