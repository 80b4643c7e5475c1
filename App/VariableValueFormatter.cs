/*
 * Caches the string form of a variable value per reference: GetFormatter returns a cached string
 * when one is present, and otherwise reads one value at the reference's index from the variable
 * object and stores its ValueAsString.
 */
using GARDEZO.Core.Common.Cache;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Variable.Formatting;
using System.Collections.Generic;

namespace App
{
    /// <summary>
    /// Serice to optiminze timing on request of string representation of a value
    /// </summary>
    public class VariableValueFormatter : IVariableValueFormatterService
    {
        private readonly IVariableObject variableObject;
        private readonly IDataCache<IReference, string> formatterCache;
        private readonly ILogger logger;

        public VariableValueFormatter(IVariableObject variableObject, IDataCacheFactory dataCacheFactory, ILogger logger)
        {
            this.variableObject = variableObject;
            formatterCache = dataCacheFactory.CreateReferenceCache<string>();
            this.logger = logger;
        }

        public string GetFormatter(IReference reference, ushort dataType = 0)
        {
            var formatterFromCache = formatterCache.GetValueFromCache(reference);
            // The cache is keyed only by reference, so dataType does not affect a hit; a string
            // cached under one data type is returned for any other.
            if (formatterFromCache != null) return formatterFromCache;

            IList<GARDEZO.Core.Common.Variable.IVariableValue> values;
            // On a failed lookup nothing is cached and null is returned, so the next call tries
            // the read again.
            if (variableObject.GetValuesByIndex(reference.Index, out values, 1, dataType) == true)
            {
                formatterFromCache = values[0].ValueAsString;
                formatterCache.AddValueToCache(reference, formatterFromCache);
            }
            return formatterFromCache;
        }
    }
}
