/*
 * Handles a password change for one of two roles against the current container. If a container is
 * present, the request's role text is parsed into UserRole and the matching container method is
 * called with the admin password and the new password. Success answers OK with an empty response
 * and returns at once. Every failure path logs, fills an ErrorMessages object from a key and falls
 * through to one shared InternalServerError callback at the end.
 */
using System;
using System.Net;
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Error;
using NativeBridge;

namespace ServiceHandlers {
    public class ChangePasswordAction : ActionHandlerBase<Safe.Adapter.ServiceInteraction.Payload.ChangePasswordRequest, Safe.Adapter.ServiceInteraction.Payload.ChangePasswordResponse> {
        private readonly ILogger logger;
        private readonly ContainerSource containerSource;
        public ChangePasswordAction(ILogger logger, ContainerSource containerSource) : base("changePassword", false, null) {
            this.logger = logger;
            this.containerSource = containerSource;
        }
        protected override void Execute(Safe.Adapter.ServiceInteraction.Payload.ChangePasswordRequest request, ResponseCallback<Safe.Adapter.ServiceInteraction.Payload.ChangePasswordResponse, Safe.Adapter.ServiceInteraction.Payload.Error.ErrorMessages> callback) {
            logger.Info("Executing action {0}", this);
            ErrorMessages errors = null;
            // A null container means no connection, so no role is parsed or checked.
            if (containerSource.Container != null) {
                UserRole role;
                // Parsing ignores case, so "admin" and "ADMIN" both select Admin; Enum.TryParse
                // also accepts numeric text, which can yield a value that matches neither case
                // below.
                if (Enum.TryParse(request.Role, true, out role)) {
                    switch (role) {
                        case UserRole.Admin:
                            if (containerSource.Container.ChangeAdminPassword(request.AdminPassword, request.Password)) {
                                callback(HttpStatusCode.OK, new ChangePasswordResponse(), null);
                                // Returning here skips the shared failure callback at the end of
                                // the method.
                                return;
                            }
                            else {
                                logger.Error("Failed to Change Admin password");
                                errors = ErrorFactory.CreateErrorMessages("ERROR.CHANGE_ADMIN_EPASSWORD");
                            }
                            break;
                        case UserRole.Service:
                            if (containerSource.Container.ChangeServicePassword(request.AdminPassword, request.Password)) {
                                callback(HttpStatusCode.OK, new ChangePasswordResponse(), null);
                                return;
                            }
                            else {
                                logger.Error("Failed to Change Service password");
                                errors = ErrorFactory.CreateErrorMessages("ERROR.CHANGE_SERVICE_EPASSWORD");
                            }
                            // A parsed role other than Admin or Service leaves errors null, so the
                            // callback below sends 500 with no messages.
                            break;
                    }
                }
                else {
                    logger.Error("Faile to parse role value {0} to Enum", request.Role);
                    errors = ErrorFactory.CreateErrorMessages("ERROR.CHANGE_PASSWORD");
                }
            }
            else {
                logger.Warning("No Connection!");
                errors = ErrorFactory.CreateErrorMessages("ERROR.NO_CONNECTION");
            }
            // Single exit for every failure branch; the response body is always an empty
            // ChangePasswordResponse.
            callback(HttpStatusCode.InternalServerError, new ChangePasswordResponse(), errors);
        }
    }
}
