using System.Net;
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Error;

using NativeBridge;
namespace ServiceHandlers
{
    /// <summary>
    /// Action implementation of the about dialog service
    /// </summary>
    public class AboutDialogHandler : ActionHandlerBase<AboutDialogRequest, AboutDialogResponse>
    {
        private readonly IProductInfo productInfo;
        
        private readonly ILogger logger;
        
        private readonly ContainerSource containerSource;
        
        private readonly ILocalizer localizer;

        public AboutDialogHandler(
            IProductInfo productInfo,
            ContainerSource containerSource,
            ILocalizer localizer,
            ILogger logger)
            : base("aboutDialog")
        {
            this.productInfo = productInfo;
            this.logger = logger;
            this.localizer = localizer;
            this.containerSource = containerSource;
        }

        /// <summary>
        /// Device info is read on every call, so each response reflects the container source's
        /// current state.
        /// </summary>
        protected override void Execute(AboutDialogRequest request, ResponseCallback<AboutDialogResponse, ErrorMessages> callback)
        {
            this.logger.Debug("Executing action {0}", this);
            // This falls back to N/A when no device info is present, so Version is never read
            // through a null.
            var boardVersion = "N/A";
            if (this.containerSource.DeviceInfo != null)
            {
                boardVersion = this.containerSource.DeviceInfo.Version.Text;
            }

            // The placeholders are reordered so the label comes before the board version. For
            // example, name Tool, version 2.0, label Board and no device give "Tool 2.0 /
            // Board:N/A".
            callback(HttpStatusCode.OK,
                new AboutDialogResponse
                    {
                        ToolNameAndVersion = string.Format(
                            "{0} {1} / {3}:{2}",
                            this.productInfo.ProductName,
                            this.productInfo.Version,
                            boardVersion,
                            this.localizer.Translate("DRIVEINFO.SAFETYOPTIONBOARD")),
                        Copyright = this.productInfo.Copyright
                    },
                null);
        }
    }
}
