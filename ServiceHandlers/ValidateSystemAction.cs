/*
 * Handles the validateSystem action. The translator applies the request's validation info to the
 * transfer's current container, which is then written back to the device as sealed with the
 * request password. Each failing step answers 500 with its own error key. Success answers 200 with
 * an empty response.
 */
using System.Net;

using NativeBridge;
using Safe.Core.Container.Manager;
namespace ServiceHandlers {
  public class ValidateSystemAction: ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.ValidateSystemRequest, Safe.Adapter.ServiceInteraction.Payload.ValidateSystemResponse> 
  {
    private readonly ILogger logger;

    private readonly ContainerSource containerSource;

    private readonly ProjectTranslator translator;

    public ValidateSystemAction(ILogger log, ContainerSource source, ProjectTranslator projectTranslator
    ) : base("validateSystem", true, "\"password\":.*.\"") {
      logger=log; containerSource=source; translator=projectTranslator;
    }

    protected override void Execute(
      Safe.Adapter.ServiceInteraction.Payload.ValidateSystemRequest request, 
      ResponseCallback<Safe.Adapter.ServiceInteraction.Payload.ValidateSystemResponse, Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages> callback
    ) {
      var log=logger;
      log.Debug("Executing action {0}",this);
      Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages errors = null;
      if(containerSource.Transfer!=null) {
        // The same container object is given to ApplyValidation and then written, so whatever
        // ApplyValidation changes on it is what gets sealed. If applying fails, nothing is
        // written.
        if(translator.ApplyValidation(request.ValidationInfo,containerSource.Transfer.Container)) {
          if(containerSource.Transfer.WriteSealedContainer(containerSource.Transfer.Container,request.Password,out var error,out var errorCode,true,false)) {
            callback(HttpStatusCode.OK,new Safe.Adapter.ServiceInteraction.Payload.ValidateSystemResponse(),null); return;
          } else {
            // The hex code and the looked-up error key are added after the general validation
            // failure key.
            log.Error("Failed to Write Sealed Container back to Device!"); var messages = new[] {ErrorFactory.CreateMessage("ERROR.VALIDATION_FAILED"),ErrorFactory.CreateMessage(ContainerErrorMessages.GetErrorKey(error),$"0x{errorCode:X}")};errors=ErrorFactory.CreateErrorMessages(messages);
          }
        } else {
          // A failure to apply validation reports the same key as a failed project conversion on
          // upload.
          log.Error("Failed to Update Validation infos to container!"); Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages convertErrors = ErrorFactory.CreateErrorMessages("ERROR.UPLOAD_PROJECT_CONVERT");errors=convertErrors;
        }
      } else {
        log.Error("No connection!"); Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages connectionErrors = ErrorFactory.CreateErrorMessages("ERROR.NO_CONNECTION");errors=connectionErrors;
      }
      callback(HttpStatusCode.InternalServerError,new Safe.Adapter.ServiceInteraction.Payload.ValidateSystemResponse(),errors);
    }
  }

}
