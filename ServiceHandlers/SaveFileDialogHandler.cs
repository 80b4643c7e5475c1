using System;
using System.Net;
using System.Collections.Generic;
using Utils.Core;

using NativeBridge;
namespace ServiceHandlers
{
    public class SaveFileDialogHandler : ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.FileDialog.SaveFileDialogRequest, Safe.Adapter.ServiceInteraction.Payload.FileDialog.FileDialogResponse>
    {
        private readonly ILogger logger;
        private readonly App.Background.ISaveFileDialogService fileDialog;
        public SaveFileDialogHandler(ILogger logger, App.Background.ISaveFileDialogService fileDialog) : base("saveFileDialog", true, null)
        {
            this.logger = logger;
            this.fileDialog = fileDialog;
        }
        protected override void Execute(Safe.Adapter.ServiceInteraction.Payload.FileDialog.SaveFileDialogRequest request, ResponseCallback<Safe.Adapter.ServiceInteraction.Payload.FileDialog.FileDialogResponse, Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages> respond)
        {
            logger.DebugFormat("Executing action {0}", this);
            try
            {
                string filePath;
                var dialogResult = fileDialog.PromptForSaveFile(out filePath, request.SuggestedFileName, request.BaseInfo.DialogTitle, request.BaseInfo.FileTypeDescription, request.BaseInfo.FileTypeExtension);

                respond(HttpStatusCode.OK, new Safe.Adapter.ServiceInteraction.Payload.FileDialog.FileDialogResponse { FilePath = filePath, DialogResult = dialogResult }, null);
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Exception occured while opening file dialog {0}", ex);

                respond(HttpStatusCode.InternalServerError, null, null);
            }
        }
    }
}
