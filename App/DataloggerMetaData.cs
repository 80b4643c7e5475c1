/*
 * Reads datalogger metadata from a stream when constructed: the stream is parsed as a table file,
 * its raw binary form is kept in InNativeFormat, and each row of the logger metadata table becomes
 * a name/value node in Nodes. Any exception during parsing is logged rather than thrown, so
 * callers get an object whose Nodes may be empty or only partly filled and whose InNativeFormat
 * may be null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GARDEZO.Core;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Controller.Main.CasperX.Menu;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Datalogger.Metadata;

namespace App
{
    public class DataloggerMetaData : IDataloggerMetaData
    {
        private readonly ILogger _logger;
        protected const string NameKey = "Name";
        protected const string ValueKey = "Value";


        private IList<IDataloggerMetaDataNode> _nodes;

        private byte[] _nativeFormat;

        public DataloggerMetaData(Stream nativeContentStream, ILogger logger)
        {
            _logger = logger;
            ParseNativeContent(nativeContentStream);

        }

        private void ParseNativeContent(Stream nativeContentStream)
        {
            // Created before parsing so Nodes is never null, even when parsing fails at once.
            Nodes = new List<IDataloggerMetaDataNode>();
            try
            {
                TableFile m = new TableFile(nativeContentStream);
                InNativeFormat = m.AsBinary;
                foreach (IDataTableRow row in m[CasperXMenu.LoggerMetaData.Node].Rows)
                {
                    GARDEZO.Core.Platform.Data.Collection.ICollection<object> c = (GARDEZO.Core.Platform.Data.Collection.ICollection<object>)row;
                    // A null Name or Value cell makes ToString throw; the catch below then ends
                    // parsing and keeps only the rows added so far.
                    string name = c[NameKey].ToString();
                    string value = c[ValueKey].ToString();
                    Nodes.Add(new DataNode(name, value));
                }
            }
            catch (Exception ex)
            {
                _logger.ErrorWithFormat(Texts.ExMetaDataNativeRecodedNotAvailable, ex.ToString());
            }
        }

        public IList<IDataloggerMetaDataNode> Nodes
        {
            get
            {
                return _nodes;
            }
            private set
            {
                _nodes = value;

            }
        }

        public byte[] InNativeFormat
        {
            get
            {
                return _nativeFormat;
            }
            private set
            {
                _nativeFormat = value;
            }
        }
    }
}
