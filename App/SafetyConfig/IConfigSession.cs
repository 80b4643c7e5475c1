/*
 * A disposable session that lists data links and opens project containers by port and address, by
 * connection string, or by port index and address; each overload reports the granted access level.
 */
using System;
using System.Collections.Generic;

namespace App.SafetyConfig
{
	public interface IConfigSession : IDisposable
	{
		IProjectContainer OpenContainer(string port, int address, out AccessLevel level);
		IProjectContainer OpenContainer(string connection, out AccessLevel level);
		IProjectContainer OpenContainer(int portIndex, int address, out AccessLevel level);
		IList<IDataLink> GetDataLinks(IList<DataLinkKind> kinds, int timeout);
		void SetContainer(IProjectContainer container);
		IList<DataLinkKind> GetDataLinkTypes();
	}
}
