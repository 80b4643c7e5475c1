/*
 * Answers the "getUserSettings" action by returning the language held in the shared communication
 * settings. SelectedLanguage is read at the moment each request runs, so the reply reflects the
 * settings object as it stands then.
 */
namespace ServiceHandlers
{
    using System.Net;
    using NativeBridge;
    using Safe.Adapter.ServiceInteraction;
    using Safe.Adapter;
    using Safe.Adapter.ServiceInteraction.Payload;
    using Safe.Adapter.ServiceInteraction.Payload.Error;
    
    public class GetUserSettingsHandler : ActionHandlerBase<GetUserSettingsRequest, GetUserSettingsResponse>
    {
        
        private readonly CommunicationSettings settings;
        
        private readonly ILogger logger;
        
        public GetUserSettingsHandler(CommunicationSettings settings, ILogger logger) : 
                base("getUserSettings", true, null)
        {
            this.settings = settings;
            this.logger = logger;
        }
        
        protected override void Execute(GetUserSettingsRequest request, ResponseCallback<GetUserSettingsResponse, ErrorMessages> callback)
        {
            this.logger.Debug("Executing action {0}", new object[] {
                        this});
            // There is no failure path here: the callback is called once with OK and a null error
            // argument.
            callback(HttpStatusCode.OK, new GetUserSettingsResponse {
                        SelectedLanguage = this.settings.SelectedLanguage}, null);
        }
    }
}
