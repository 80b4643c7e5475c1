/*
 * Handles the verifyAndApprove action against the active transfer. If the transfer process is not
 * ready and the request marks verification as done, the container is sealed. If verification is
 * not done, the action answers 200 without sealing. All other cases answer 500 with a single error
 * message.
 */
using System.Net;
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Error;

using NativeBridge;
using Safe.Core.Container.Manager;
namespace ServiceHandlers {
  public class VerifyAndApproveAction: ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.VerifyAndApproveRequest, Safe.Adapter.ServiceInteraction.Payload.VerifyAndApproveResponse> 
  {
    private readonly ILogger logger;

    private readonly ContainerSource containerSource;

    public VerifyAndApproveAction(
      ILogger log, 
      ContainerSource source
    ) : base("verifyAndApprove", true, null) {
      logger=log; containerSource=source;
    }

    protected override void Execute(
      Safe.Adapter.ServiceInteraction.Payload.VerifyAndApproveRequest request, 
      ResponseCallback<Safe.Adapter.ServiceInteraction.Payload.VerifyAndApproveResponse, Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages> callback
    ) {
      // This is the default key for every failure except a missing transfer, which replaces it
      // with the no-connection key.
      var errorKey="ERROR.VERIFYANDAPPROVE_FAILED";
      var log=logger;
      log.Debug("Executing action {0}",this);
      if(containerSource.Transfer!=null) {
        var transfer=containerSource.Transfer;
        // Sealing is attempted only while ContainerTransferProcessReady is false; a ready transfer
        // is logged as being in the wrong state.
        if(!transfer.ContainerTransferProcessReady) {
          if(request.VerifyAndApproveDone) {
            // On a failed seal the error output is not used, so the reply carries only the general
            // failure key.
            if(transfer.SealContainer(out var error)) {
              callback(HttpStatusCode.OK,new Safe.Adapter.ServiceInteraction.Payload.VerifyAndApproveResponse(),null); return;
            } else {
              log.Error("Failed to Seal Container!");
            }
          } else {
            // Verification is not finished yet, so the request is acknowledged with 200 and
            // nothing is sealed.
            var response = new VerifyAndApproveResponse(); callback(HttpStatusCode.OK,response,null); return;
          }
        } else {
          log.Warn("Device is not in the correct state for verifying");
        }
      } else {
        log.Warn("No connection!"); errorKey="ERROR.NO_CONNECTION";
      }
      var respond = callback;
      var statusCode=HttpStatusCode.InternalServerError;
      var failedResponse = new VerifyAndApproveResponse();
      Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages errors;
      // Failure replies carry one message built from the error key chosen above.
      var errorList = ErrorFactory.CreateMessageList(errorKey);
      errors=new ErrorMessages{Errors=errorList};
      respond(statusCode,failedResponse,errors);
    }
  }

}
