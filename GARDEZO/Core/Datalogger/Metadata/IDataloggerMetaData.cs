using System.Collections.Generic;

namespace GARDEZO.Core.Datalogger.Metadata
{
    /// <summary>
    /// Name-value nodes stored with a log.
    /// </summary>
    public interface IDataloggerMetaData
    {
        IList<IDataloggerMetaDataNode> Nodes { get; }

        byte[] InNativeFormat { get; }
    }

    public interface IDataloggerMetaDataNode
    {
        string DataName { get; }

        string Datavalue { get; }
    }
}
