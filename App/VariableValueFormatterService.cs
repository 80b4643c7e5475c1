using System.Collections.Generic;

using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.DataTable;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Variable.Formatting;


namespace App
{
    /// <summary>
    /// This class provides the services used by the VariableValue class
    /// to retrieve data not usually available in the transport layer.
    /// These data are, for example, struct items, formatter and converter.
    /// This class implements IVariableValueFormatterService, so operations
    /// on IVariableValue objects pointing to MTR/WMTR data is supported.
    /// </summary>
    public class VariableValueFormatterService : IExtendedVariableValueFormatterService, IVariableValueFormatterService
    {
        #region Fields

        /// <summary>
        /// The service providing cached data tables.
        /// </summary>
        private readonly ICachedDataTableService cachedDataTableService;
        /// <summary>
        /// The DataElementFactory.
        /// </summary>
        private readonly IDataElementFactory dataElementFactory;
        /// <summary>
        /// This instance holds the reference factory to map reference identfiers to reference objects.
        /// </summary>
        readonly IReferenceFactory referenceFactory;

        #endregion

        #region Constructor

        /// <summary>
        /// The constructor initializes the service with the given dependencies.
        /// </summary>
        /// <param name="cachedDataTableService">The service providing caching data views.</param>
        /// <param name="dataElementFactory">The factory for data elements.</param>
        /// <param name="referenceFactory">The factory instance for reference instances.</param>
        public VariableValueFormatterService(ICachedDataTableService cachedDataTableService,
                                             IDataElementFactory dataElementFactory,
                                             IReferenceFactory referenceFactory)
        {
            this.cachedDataTableService = cachedDataTableService;
            this.dataElementFactory = dataElementFactory;
            this.referenceFactory = referenceFactory;
        }
        #endregion

        #region IVariableValueFormatterService

        /// <summary>
        /// Creates the formatter describing the given data type.
        /// </summary>
        /// <param name="dataType">The data type.</param>
        /// <returns>The formatter for the data type.</returns>
        public IVariableValueFormatter GetVariableValueFormatter(ushort dataType)
        {
            //Handle all elementary string types equally
            if (dataType >= 12 && dataType <= 15)
                dataType = 1022;

            short module = 4;
            short table = (short)dataType;

            short elem = 4;
            // For types outside that range this number is dataType minus 1023 and is used as the
            // row of the format entry.
            int element = dataType - 1023;

            // Types 950 to 1023 use other module and element numbers, and their element number
            // counts down from 1024; for example, type 1022 gives element 2.
            if (table >= 950 && table <= 1023)
            {
                module = 304;
                elem = 171;
                element = 1024 - dataType;
            }

            return new TableValueFormatter(cachedDataTableService,
                                                    referenceFactory.CreateHmiMtrReference(module,
                                                                        table, 0),
                                                    referenceFactory.CreateHmiMtrReference(elem,
                                                                        440,
                                                                        (short)element));
        }

        /// <summary>
        /// Gets the text the reference points to.
        /// </summary>
        /// <param name="index">The reference to the text.</param>
        /// <returns>The text.</returns>
        public string GetText(IReference index)
        {
            return dataElementFactory.GetPropertyFormattedValue(index, FormatterAttributeString.NAME);
        }

        /// <summary>
        /// Gets the conversion pairs of a table, one per row.
        /// </summary>
        /// <param name="index">The reference to the table.</param>
        /// <returns>The conversion pairs, or null if the table does not exist.</returns>
        public IEnumerable<IConversionPair> GetConversionPairs(IReference index)
        {
            var table = cachedDataTableService.GetCachedTable(index);
            // A missing table gives null, which the caller treats as "no conversion".
            if (table == null)
                return null;
            int count = 1;
            var pairs = new List<IConversionPair>();
            foreach (var item in table.Rows)
            {
                // Each pair points to its own row by a 1-based row number, in table order.
                pairs.Add(new ReferenceConversionPair(referenceFactory.CreateHmiMtrReference(index.Module, index.Table, (short)count++), dataElementFactory));
            }
            return pairs;
        }
        #endregion

        #region IExtendedVariableValueFormatterService

        /// <summary>
        /// This method returns a formatting string for the first table row.
        /// </summary>
        /// <param name="index">The reference to the table.</param>
        /// <returns>The formatter string</returns>
        public string GetFormatter(IReference index, ushort dataType = 0)
        {
            // The data type is not used here; the text at the reference is the format string.
            return GetText(index);
        }


        #endregion


    }

}
