using System.Xml.Schema;
using GARDEZO.Core.Datalogger.Metadata;


namespace App
{
	/// <summary>Datalogger information specific to the platform and protocol being used
	/// <para>Hashtable style name value pair of supported MetaData</para>
	/// </summary>
	public class DataNode : IDataloggerMetaDataNode

	{
		///<summary>Construct the datalogger metadata node.</summary>
		///<param name="dataName">meta data name</param>
		///<param name="dataValue">meta data value</param>
		public DataNode(string dataName, string dataValue)
		{
			// Stored as given with no check, so a null or empty name or value passes through
			// unchanged. Both are fixed once the node is built.
			DataName = dataName;
			Datavalue = dataValue;
		}


		///<summary>The meta data name.</summary>
		///<seealso cref="IDataloggerMetaDataNode.DataName"/>
		public string DataName { get; private set; }
		///<summary>The meta data value.</summary>
		///<seealso cref="IDataloggerMetaDataNode.Datavalue"/>
		public string Datavalue { get; private set; }
	}

}
