/*
 * Builds menu elements and reads single properties of the referenced item as a raw IVariableValue,
 * as formatted text, or as conversion pairs. GetDataType returns a ushort code of the kind
 * IDataModelService.GetDataTypeName accepts.
 */
using System.Collections.Generic;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Variable.Formatting;

namespace GARDEZO.Core.Drive.Data
{
    public interface IDataElementFactory
    {
        IMenuElement CreateMenuElement(IReference index);

        IList<IConversionPair> GetConversionPairs(IReference index,
                                                         string propertyName);

        IVariableValue GetPropertyVariableValue(IReference index,
                                                       string propertyName);

        string GetPropertyFormattedValue(IReference index, string propertyName);

        ushort GetDataType(IReference index);
    }
}
