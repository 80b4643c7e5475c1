/*
 * Fetches faults by asking the tool interface to refresh its fault menu and wrapping the returned
 * table reference in a menu element. GetFaults builds on GetFaultMenu, turning each submenu child
 * into a fault element. Results are service result objects holding Ok plus either a value or an
 * error.
 */
namespace App {
	public class FaultDiagnosticsService : GARDEZO.Core.Drive.Fault.IFaultDiagnostics {
		public FaultDiagnosticsService( GARDEZO.Core.Transport.HMI.Object.IHandledToolInterface toolInterface, GARDEZO.Core.Drive.Data.IDataElementFactory dataElementFactory, GARDEZO.Core.DataTable.ICachedDataTableService dataTableService, GARDEZO.Core.Common.Reference.IReferenceFactory referenceFactory, GARDEZO.Core.Common.Logger.ILogger logger ) {
			this.toolInterface = toolInterface;
			this.dataElementFactory = dataElementFactory;
			this.dataTableService = dataTableService;
			this.referenceFactory = referenceFactory;
			this.logger = logger;
		}
		/// <summary>
		/// Picks a fault state filter, clears cached dynamic tables, has the tool update its fault
		/// menu, then builds a menu from the returned module and table.
		/// </summary>
		public GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Drive.Data.IMenu> GetFaultMenu( GARDEZO.Core.Drive.Fault.Faults faults ) {
			// Serializes cache clearing, the tool call and menu creation across threads.
			lock (syncRoot) {
				GARDEZO.Core.Transport.HMI.Object.FaultState faultState = GARDEZO.Core.Transport.HMI.Object.FaultState.All;
				// Active requests both active and held faults; History and any other value keep
				// the All filter.
				if (faults == GARDEZO.Core.Drive.Fault.Faults.Active) faultState = GARDEZO.Core.Transport.HMI.Object.FaultState.Active | GARDEZO.Core.Transport.HMI.Object.FaultState.Hold;
				else if (faults == GARDEZO.Core.Drive.Fault.Faults.History) faultState = GARDEZO.Core.Transport.HMI.Object.FaultState.All;
				// Cached dynamic tables are dropped first so the menu built below does not reuse
				// tables from an earlier call.
				dataTableService.ClearDynamicTablesFromCache();
				GARDEZO.Core.Common.Reference.IMtReference menuReference;
				byte errorCode;
				// On failure the raw error code is kept alongside its mapped service error.
				if ( !toolInterface.UpdateFaultMenu( faultState, GARDEZO.Core.Transport.HMI.Object.FaultType.All, out menuReference, out errorCode ) ) {
					return new ServiceResult2<GARDEZO.Core.Drive.Data.IMenu> { Ok = false, Error = ServiceErrorMapper.ToServiceError( errorCode ), ErrorCode = errorCode };
				}
				// Create menu element
				var menu =
					dataElementFactory.CreateMenuElement( referenceFactory.CreateHmiMtrReference( menuReference.Module, menuReference.Table, 0 ) ) as GARDEZO.Core.Drive.Data.IMenu;
				// Null here means the factory returned something that is not a menu; that case
				// fails without error details.
				if ( menu != null )
					return new ServiceResult2<GARDEZO.Core.Drive.Data.IMenu> { Ok = true, Value = menu };
				return new ServiceResult2<GARDEZO.Core.Drive.Data.IMenu> { Ok = false };
			}
		}
		public GARDEZO.Core.Common.Return.IServiceReturn<System.Collections.Generic.IList<GARDEZO.Core.Common.Fault.IFaultStructure>> GetFaultList( GARDEZO.Core.Drive.Fault.Faults faults ) {
			throw new System.NotImplementedException( EncodedStrings.DecodeString( 61328 ) );
		}
		/// <summary>
		/// On failure only Error is passed on; otherwise there is one fault element per menu child.
		/// </summary>
		public GARDEZO.Core.Common.Return.IServiceReturn<System.Collections.Generic.IList<GARDEZO.Core.Common.Fault.IFaultElement>> GetFaults( GARDEZO.Core.Drive.Fault.Faults faults ) {
			var menuResult = GetFaultMenu( faults );
			if ( !menuResult.Ok )
				return new ServiceResult2<System.Collections.Generic.IList<GARDEZO.Core.Common.Fault.IFaultElement>> { Ok = false, Error = menuResult.Error };
			System.Collections.Generic.IList<GARDEZO.Core.Common.Fault.IFaultElement> faultElements;
			faultElements = new System.Collections.Generic.List<GARDEZO.Core.Common.Fault.IFaultElement>();
			// Non-menu children are skipped, so a menu with no submenus yields an empty list.
			foreach ( var e in menuResult.Value.Children )
				if ( e is GARDEZO.Core.Drive.Data.IMenu )
					faultElements.Add( new MenuElement2( e as GARDEZO.Core.Drive.Data.IMenu ) );
			return new ServiceResult2<System.Collections.Generic.IList<GARDEZO.Core.Common.Fault.IFaultElement>> { Ok = true, Value = faultElements };
		}
		private readonly GARDEZO.Core.Transport.HMI.Object.IHandledToolInterface toolInterface;
		private readonly GARDEZO.Core.Drive.Data.IDataElementFactory dataElementFactory;
		private readonly GARDEZO.Core.DataTable.ICachedDataTableService dataTableService;
		private readonly GARDEZO.Core.Common.Reference.IReferenceFactory referenceFactory;
		private readonly GARDEZO.Core.Common.Logger.ILogger logger;
		private readonly object syncRoot = new object();
	}
}
