/*
 * Reads active or historical fault records from drive data objects and returns them in service
 * results. GetFaultList fills a list through PrepareFaultList, which queries the chosen source by
 * 1-based index. GetFaults builds on GetFaultList and wraps each record in a FaultReport that
 * carries its fault text.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Fault;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Drive.Fault;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
	public class FaultDiagnostics3 : IFaultDiagnostics
	{
		private readonly IActiveFaultCodeObject activeFaultCodeObject;

		private readonly IFaultHistoryDataObject faultHistoryDataObject;

		private readonly ILogger logger;

		public FaultDiagnostics3(IActiveFaultCodeObject activeFaultCodeObject, IFaultHistoryDataObject faultHistoryDataObject, ILogger logger)
		{
			
			this.activeFaultCodeObject = activeFaultCodeObject;
			
			this.faultHistoryDataObject = faultHistoryDataObject;
			
			this.logger = logger;
		}

		public IServiceReturn<IMenu> GetFaultMenu(Faults faults)
		{
			throw new NotImplementedException(EncodedStrings.DecodeString(45107));
		}

		public IServiceReturn<IList<IFaultStructure>> GetFaultList(Faults faults)
		{
			
			IList<IFaultStructure> faultList = new List<IFaultStructure>();
			
			try
			{
				// A Faults value other than Active or History matches no case, so an empty list is
				// returned with Ok set.
				switch (faults)
				{
					case Faults.Active:
						PrepareFaultList(true, ref faultList);
						break;
					case Faults.History:
						PrepareFaultList(false, ref faultList);
						break;
				}
			}
			catch (Exception)
			{
				// Any exception from the data objects turns into a failed result with no partial
				// list.
				return new ServiceResult2<IList<IFaultStructure>>
				{
					Ok = false
				};
			}
			return new ServiceResult2<IList<IFaultStructure>>
			{
				Ok = true,
				Value = faultList
			};
		}

		public IServiceReturn<IList<IFaultElement>> GetFaults(Faults faults)
		{
			
			var faultListResult = GetFaultList(faults);
			
			if (!faultListResult.Ok)
			{
				return new ServiceResult2<IList<IFaultElement>>
				{
					Ok = false
				};
			}
			// An empty list gives Ok with Value left at its default, not an empty collection.
			if (faultListResult.Value.Count == 0)
			{
				return new ServiceResult2<IList<IFaultElement>>
				{
					Ok = true
				};
			}
			
			IList<IFaultElement> elements = new List<IFaultElement>();
			
			foreach (var fault in faultListResult.Value)
			{
				elements.Add(new FaultReport(fault.FaultText, fault));
			}
			return new ServiceResult2<IList<IFaultElement>>
			{
				Ok = true,
				Value = elements
			};
		}

		/// <summary>
		/// Подготовить список ошибок на бэкенде
		/// </summary>
		private void PrepareFaultList(bool active, ref IList<IFaultStructure> faultList)
		{
			
			// Count starts at 255 so the first call can run, and each call then overwrites it with
			// the source's own count. If the first reply reports 3, indices 1, 2 and 3 are read.
			for (byte count = byte.MaxValue, index = 1; index <= count; index++)
			{
				
				IFaultStructure fault;
				
				if (active)
				{
					activeFaultCodeObject.GetActiveFault(index, out count, out fault);
				}
				else
				{
					faultHistoryDataObject.GetHistoryFault(index, out count, out fault);
				}
				// Null replies are skipped, so the list may hold fewer entries than count.
				if (fault != null)
				{
					faultList.Add(fault);
				}
			}
		}
	}
}
