/*
 * Handles the startupFromFile action by reporting the container file path held by the file startup
 * service. The response always carries a path string, which is empty when the service has none.
 * The action always answers with HTTP 200 and no error object.
 */
using NativeBridge;
using System.Net;
using Safe.Adapter.ServiceInteraction.Payload;
using SvcPayload = Safe.Adapter.ServiceInteraction.Payload;

namespace ServiceHandlers {
  public class StartupFromFileAction: ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.StartupFromFileRequest, Safe.Adapter.ServiceInteraction.Payload.StartupFromFileResponse> 
  {
    private readonly FileStartupService fileStartupService;

    private readonly ILogger logger;

    public StartupFromFileAction(
      FileStartupService startupService, 
      ILogger log
    ) : base("startupFromFile", true, null) {
      fileStartupService = startupService;
      logger = log;
    }

    protected override void Execute(
      Safe.Adapter.ServiceInteraction.Payload.StartupFromFileRequest request, 
      ResponseCallback<Safe.Adapter.ServiceInteraction.Payload.StartupFromFileResponse, Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages> callback
    ) {
      var log=logger;
      log.Debug("Executing action {0}",this);
      var response=new SvcPayload.StartupFromFileResponse();
      // Starting from an empty string keeps the field non-null when the service path is null or
      // empty, because the copy below only runs for a non-empty path.
      response.ContainerFilePath=string.Empty;
      var result=response;
      if(!string.IsNullOrEmpty(fileStartupService.ContainerFilePath)) { result.ContainerFilePath=fileStartupService.ContainerFilePath; }
      callback(HttpStatusCode.OK,result,null);
    }
  }

}
