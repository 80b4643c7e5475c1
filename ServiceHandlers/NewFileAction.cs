/*
 * Handles the "newFile" action by dropping both the orchestrator's last received container and the
 * PLC memory container, then answering OK with an empty response. The request itself is never
 * read.
 */
namespace ServiceHandlers
{
	using System.Net;
	using NativeBridge;
	using Safe.Adapter.ServiceInteraction.Payload;
	using Safe.Adapter.ServiceInteraction.Payload.Error;

	public class NewFileAction : ActionHandlerBase<NewFileRequest, NewFileResponse>
	{
		private readonly ContainerReceiver Orchestrator;
		private readonly ContainerProvider PlcMemory;
		private readonly ILogger Logger;

		public NewFileAction(ContainerReceiver orchestrator, ContainerProvider plcMemory, ILogger logger)
			: base("newFile", true, null)
		{
			this.Orchestrator = orchestrator;
			this.PlcMemory = plcMemory;
			this.Logger = logger;
		}

		protected override void Execute(NewFileRequest request, ResponseCallback<NewFileResponse, ErrorMessages> callback)
		{
			this.Logger.Trace("Executing action {0}", this);
			
			// Both references are cleared before the callback runs, so any later action reading
			// either one sees no container.
			this.Orchestrator.LastReceivedContainer = null;
			this.PlcMemory.Container = null;

			callback(HttpStatusCode.OK, new NewFileResponse(), null);
		}
	}
}
