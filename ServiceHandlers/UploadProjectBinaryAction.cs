/*
 * Handles the uploadProjectBinary action by writing the receiver's last received container back to
 * the device as a sealed container, using the request password. Success answers 200 with an empty
 * response. A missing transfer, a missing container or a failed write answers 500 with error
 * messages. No project values are applied, and the container provider's override is not consulted.
 */
using System.Net;

using NativeBridge;
using Safe.Core.Container.Manager;
namespace ServiceHandlers {
  public class UploadProjectBinaryAction: ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.Project.UploadBinary.UploadProjectBinaryRequest, Safe.Adapter.ServiceInteraction.Payload.Project.UploadBinary.UploadProjectBinaryResponse> 
  {
    private readonly ContainerSource containerSource;

    private readonly ContainerReceiver containerReceiver;

    private readonly ILogger logger;

    public UploadProjectBinaryAction(ContainerSource source, ContainerReceiver receiver, ILogger log
    ) : base("uploadProjectBinary", true, "\"password\":.*.\"") {
      containerSource=source; containerReceiver=receiver; logger=log;
    }

    protected override void Execute(
      Safe.Adapter.ServiceInteraction.Payload.Project.UploadBinary.UploadProjectBinaryRequest request, 
      ResponseCallback<Safe.Adapter.ServiceInteraction.Payload.Project.UploadBinary.UploadProjectBinaryResponse, Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages> callback
    ) {
      var log=logger;
      log.Debug("Executing action {0}",this);
      Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages errors = null;
      if(containerSource.Transfer!=null) {
        // The container is read from the receiver directly, so a container set as an override on
        // the container provider is ignored here.
        if(containerReceiver.LastReceivedContainer!=null) {
          if(containerSource.Transfer.WriteSealedContainer(containerReceiver.LastReceivedContainer,request.UserPassword,out var error,out var errorCode,true,false)) {
            callback(HttpStatusCode.OK,new Safe.Adapter.ServiceInteraction.Payload.Project.UploadBinary.UploadProjectBinaryResponse(),null); return;
          } else {
            // The error code is appended in hex next to the key looked up from the container
            // error, so a code of 255 appears as 0xFF.
            log.Error("Failed to Write Sealed Container back to Device!"); var messages = new[] {ErrorFactory.CreateMessage("ERROR.UPLOAD_SEALED_CONTAINER_FAILED"),ErrorFactory.CreateMessage(ContainerErrorMessages.GetErrorKey(error),$"0x{errorCode:X}")};errors=ErrorFactory.CreateErrorMessages(messages);
          }
        } else {
          log.Error("LastReceivedContainer was null unable to continue"); Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages uploadErrors = ErrorFactory.CreateErrorMessages("ERROR.UPLOAD_SEALED_CONTAINER_FAILED");errors=uploadErrors;
        }
      } else {
        // Unlike the other failure paths, a missing transfer is reported without a log entry.
        Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages connectionErrors = ErrorFactory.CreateErrorMessages("ERROR.NO_CONNECTION");errors=connectionErrors;
      }
      callback(HttpStatusCode.InternalServerError,new Safe.Adapter.ServiceInteraction.Payload.Project.UploadBinary.UploadProjectBinaryResponse(),errors);
    }
  }

}
