/*
 * Serves the "openFileDialog" action. It passes the request's dialog title and file-type
 * description, plus the app's default name, to the injected dialog service. It then returns the
 * chosen path and the dialog result. If the service throws, the exception is logged and the caller
 * gets status 500 with neither a body nor error messages.
 */
namespace ServiceHandlers
{
	using System;
	using System.Diagnostics;
	using System.Net;
	using App.Background;
	using NativeBridge;
	using Safe.Adapter.ServiceInteraction.Payload.Error;
	using FileDialogPayload = Safe.Adapter.ServiceInteraction.Payload.FileDialog;

	public class OpenFileDialogAction : ActionHandlerBase<FileDialogPayload.OpenFileDialogRequest, FileDialogPayload.FileDialogResponse>
	{
		private readonly ILogger Logger;
		private readonly IFileDialogService FileDialogService;

		public OpenFileDialogAction(ILogger logger, IFileDialogService fileDialogService)
			: base("openFileDialog", true, null)
		{
			this.Logger = logger;
			this.FileDialogService = fileDialogService;
		}

		protected override void Execute(FileDialogPayload.OpenFileDialogRequest request, ResponseCallback<FileDialogPayload.FileDialogResponse, ErrorMessages> callback)
		{
			this.Logger.Trace("Executing action {0}", this);

			try
			{
				string filePath;
				// The path comes back through the out parameter and is returned with the result
				// whatever that result is.
				var dialogResult = this.FileDialogService.ShowDialog(out filePath, request.DialogTitle, request.FileTypeDescription, AppConstants.DefaultAppName);

				callback(HttpStatusCode.OK, new FileDialogPayload.FileDialogResponse { FilePath = filePath, DialogResult = dialogResult }, null);
			}
			catch (Exception exception)
			{
				this.Logger.Error("Exception occured when opening file dialog {0}", exception);
				callback(HttpStatusCode.InternalServerError, null, null);
			}
		}
	}
}
