/*
 * Handles the changeLanguage action by writing the requested language onto the injected
 * communication settings. It then replies OK with an empty response and no error.
 */
using NativeBridge;
using System.Net;
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Error;

namespace ServiceHandlers
{
    /// <summary>
    /// Action implementation of the language update method
    /// </summary>
    public class ChangeLanguageHandler : ActionHandlerBase<ChangeLanguageRequest, ChangeLanguageResponse>
    {
        private readonly CommunicationSettings communicationSettings;
        
        private readonly ILogger logger;

        public ChangeLanguageHandler(
            CommunicationSettings communicationSettings,
            ILogger logger)
            : base("changeLanguage")
        {
            this.communicationSettings = communicationSettings;
            this.logger = logger;
        }

        protected override void Execute(ChangeLanguageRequest request, ResponseCallback<ChangeLanguageResponse, ErrorMessages> callback)
        {
            this.logger.Debug("Executing action {0}", this);
            // The settings object is held by reference, so other holders of the same instance see
            // the new language. The callback runs only after this assignment.
            this.communicationSettings.SelectedLanguage = request.SelectedLanguage;
            callback(HttpStatusCode.OK, new ChangeLanguageResponse(), null);
        }
    }
}
