/*
 * Provides the shared request flow for the incompatible version dialogs. Execute builds a response
 * with a warning title and an empty message list, lets a derived class add version messages when a
 * unit service tool is present, and always replies OK. Derived classes supply the action name and
 * must override AddVersionMessages.
 */
using System;
using System.Net;
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Adapter.ServiceInteraction.Payload.Error;

using NativeBridge;
using Safe.Core.Container.Manager;
namespace ServiceHandlers {
  public class IncompatibleVersionDialogHandler : ActionHandlerBase<DisplayIncompatibleVersionInfoDialogRequest, DisplayIncompatibleVersionInfoDialogResponse> {
    protected readonly ContainerSource context;
    protected readonly ILogger logger;

    protected IncompatibleVersionDialogHandler(string actionName,
      ContainerSource context, ILogger logger)
      : base(actionName, true, null) {
      this.context = context;
      this.logger = logger;
    }

    protected override void Execute(DisplayIncompatibleVersionInfoDialogRequest requestDataObject,
      ResponseCallback<DisplayIncompatibleVersionInfoDialogResponse, ErrorMessages> onAction) {
      this.logger.Trace("Executing action {0}", this);

      DisplayIncompatibleVersionInfoDialogResponse responseObject = new DisplayIncompatibleVersionInfoDialogResponse();

      responseObject.DialogTitleLangId = "MODALS.WARNING_TITLE";
      responseObject.Messages = new System.Collections.Generic.List<Message>();

      // The override receives this variable by ref, so whatever it assigns there is what gets
      // sent.
      DisplayIncompatibleVersionInfoDialogResponse response = responseObject;

      if (this.context.IndependentUnitServiceTool != null) {
        this.AddVersionMessages(ref response);
      }

      onAction(HttpStatusCode.OK, response, null);
    }

    protected virtual void AddVersionMessages(ref DisplayIncompatibleVersionInfoDialogResponse response) {
      // Reached only if a derived class does not override, which makes Execute throw instead of
      // replying.
      throw new NotImplementedException("Should be implemented in derived class and not called from derived class!");
    }
  }
}
