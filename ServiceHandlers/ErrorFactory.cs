/*
 * Builds Message and ErrorMessages payloads from a language key and optional parameters. Each
 * overload delegates to a simpler one: CreateErrorMessages with a key calls CreateMessageList,
 * which calls CreateMessage. The Message-array overloads just wrap messages already built. Calling
 * CreateErrorMessages("KEY") with no further arguments picks the string overload and yields one
 * message with an empty parameter list.
 */
using System.Collections.Generic;
using Safe.Adapter.ServiceInteraction.Payload.Error;

namespace ServiceHandlers {
    internal static class ErrorFactory {
        public static Message CreateMessage(string messageLangId, params string[ ] parameters ) {
            Message message = new Message();
            message.MessageLangId = messageLangId;
            // The params array is copied into a new list; an explicit null array makes the List
            // constructor throw ArgumentNullException.
            message.MessageParameters = new List<string>( parameters );
            return message;
        }
        internal static List<Message> CreateMessageList( string messageLangId, params string[ ] parameters ) {
            List<Message> messages = new List<Message>();
            messages.Add( CreateMessage( messageLangId, parameters ) );
            return messages;
        }
        internal static List<Message> CreateMessageList( params Message[ ] messages ) {
            return new List<Message>( messages );
        }

        /// <summary>
        /// The result always holds exactly one error message.
        /// </summary>
        internal static ErrorMessages CreateErrorMessages( string messageLangId, params string[ ] parameters ) {
            ErrorMessages errorMessages = new ErrorMessages();
            errorMessages.Errors = CreateMessageList( messageLangId, parameters );
            return errorMessages;
        }
        /// <summary>
        /// Keeps the given messages in their order; passing none gives an empty Errors list.
        /// </summary>
        internal static ErrorMessages CreateErrorMessages( params Message[ ] messages ) {
            ErrorMessages errorMessages = new ErrorMessages();
            errorMessages.Errors = CreateMessageList( messages );
            return errorMessages;
        }
    }
}
