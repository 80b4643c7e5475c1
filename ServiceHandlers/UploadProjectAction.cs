/*
 * Handles the uploadProject action. It takes the project from the request, converts the provider's
 * container, and has the translator select functions and apply the project values. It then writes
 * the container to the device with the user's password. On success it answers 200 with the
 * upper-cased container CRC and the project rebuilt from that container. Any failed step answers
 * 500 with an empty response and error messages.
 */
using System;
using System.Net;
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Project;
using SvcPayload = Safe.Adapter.ServiceInteraction.Payload;

using NativeBridge;
using Safe.Core.Container.Manager;
namespace ServiceHandlers {
  public class UploadProjectAction: ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.Project.Upload.UploadProjectRequest, Safe.Adapter.ServiceInteraction.Payload.Project.Upload.UploadProjectResponse> 
  {
    private readonly ProjectTranslator translator;
    private readonly IFunctionCatalogSource functionCatalog;
    private readonly ContainerSource containerSource;
    private readonly ContainerVersionSource versionSource;
    private readonly ContainerProvider containerProvider;
    private readonly ILogger logger;
    public UploadProjectAction(ProjectTranslator projectTranslator, IFunctionCatalogSource catalogSource, ContainerSource source, ContainerVersionSource containerVersionSource, ContainerProvider provider, ILogger log
    ) : base("uploadProject", true, "\"password\":.*.\"") {
      translator=projectTranslator; functionCatalog=catalogSource; containerSource=source; versionSource=containerVersionSource; containerProvider=provider; logger=log;
    }

    protected override void Execute(
      Safe.Adapter.ServiceInteraction.Payload.Project.Upload.UploadProjectRequest request, 
      ResponseCallback<Safe.Adapter.ServiceInteraction.Payload.Project.Upload.UploadProjectResponse, Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages> callback
    ) {
      var log=logger;
      log.Debug("Executing action {0}",this);
      Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages errors = null;
      // A null request, a null project and a missing transfer all report the same no-connection
      // error, so the caller cannot tell these cases apart.
      if(request!=null) {
        if(request.Project!=null) {
          if(containerSource.Transfer!=null) {
            // The container comes from the provider, so an override set there is used instead of
            // the last received container. It is converted before any project data is applied.
            var container=versionSource.Convert(containerProvider.Container,false);
            if(translator.SelectFunctions(request.Project,container)) {
              if(translator.ApplyProjectValues(request.Project,container)) {
                // The response is built before the write, from the container after the project
                // values were applied, so it describes the data about to be written.
                var response = CreateResponse(container);
                if(containerSource.Transfer.WriteContainer(container,request.UserPassword,out var error,out var errorCode)) {
                  // If the write succeeds but CreateResponse returned null, no success callback is
                  // sent, and control falls through to the 500 reply with errors still null.
                  if(response!=null) {
                    response.Crc=container.Crc.ToUpper(); callback(HttpStatusCode.OK,response,null); return;
                  }
                } else {
                  // Two messages are sent: a general write failure key and a key looked up from
                  // the container error, with the code formatted as hex, so a code of 26 becomes
                  // 0x1A.
                  var messages = new[] {ErrorFactory.CreateMessage("ERROR.UPLOAD_PROJECT_WRITE"),ErrorFactory.CreateMessage(ContainerErrorMessages.GetErrorKey(error),$"0x{errorCode:X}")};errors=ErrorFactory.CreateErrorMessages(messages); log.Error("Failed to write container to device!");
                }
              } else {
                errors = ErrorFactory.CreateErrorMessages("ERROR.UPLOAD_PROJECT_CONVERT");log.Error("Failed to convert input data to container");
              }
            } else {
              Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages convertErrors = ErrorFactory.CreateErrorMessages("ERROR.UPLOAD_PROJECT_CONVERT");errors=convertErrors;log.Error("Failed to convert input data to container");
            }
          } else {
            Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages connectionErrors = ErrorFactory.CreateErrorMessages("ERROR.NO_CONNECTION");errors=connectionErrors;
          }
        } else {
          Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages connectionErrors = ErrorFactory.CreateErrorMessages("ERROR.NO_CONNECTION");errors=connectionErrors;
        }
      } else {
        Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages connectionErrors = ErrorFactory.CreateErrorMessages("ERROR.NO_CONNECTION");errors=connectionErrors;
      }
      // Only failure paths reach this line; each success path returns right after its callback.
      callback(HttpStatusCode.InternalServerError,new Safe.Adapter.ServiceInteraction.Payload.Project.Upload.UploadProjectResponse(),errors);
    }

    /// <summary>
    /// Chains three steps: validation info from the container, the function list from the catalog,
    /// then a translator download response whose function values and validation info become the
    /// response project. Each null result logs the stage that failed and returns null.
    /// </summary>
    private SvcPayload.Project.Upload.UploadProjectResponse CreateResponse(DriveEntry container) {
      var validationInfo=translator.CreateValidationInfo(container);
      if(validationInfo!=null) {
        var functions = functionCatalog.GetFunctions();
        if(functions!=null) {
          var downloadResponse = translator.CreateDownloadResponse(functions,validationInfo,container);
          if(downloadResponse!=null) {
            var response = new SvcPayload.Project.Upload.UploadProjectResponse();
            response.Crc=container.Crc.ToUpper();
            var result = response;
            result.Project=new SvcPayload.Base.SafetyProjectBase{SafetyFunctionValues=downloadResponse.SafetyFunctionValues,ValidationInfo=downloadResponse.ValidationInfo}; return response;
          }
          logger.Error("Failed to Convert container to uploadProject Response");
        } else {
          logger.Error("Failed to Read Function descriptions");
        }
      } else {
        logger.Error("Failed to Create validation from container!");
      }
      return null;
    }
  }

}
