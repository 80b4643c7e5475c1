/*
 * Maps each ContainerError value to an error message key. NoError also gets a key of its own, so
 * callers must decide for themselves whether to report it. Any value not listed, including an
 * integer cast to ContainerError that matches no named member, falls to the default
 * unknown-container key.
 */
using Safe.Core.Container.Manager;

namespace ServiceHandlers {
    public static class ContainerErrorMessages {
        public static string GetErrorKey(ContainerError error) {
            switch( error ) {
                case ContainerError.NoError:
                    return "ERROR.CONTAINER_NO_ERROR";
                case ContainerError.Timeout:
                    return "ERROR.CONTAINER_TIMEOUT";
                case ContainerError.InvalidPassword:
                    return "ERROR.INVALID_PASSWORD";
                case ContainerError.General:
                    return "ERROR.CONTAINER_GENERAL";
                case ContainerError.InvalidContainer:
                    return "ERROR.CONTAINER_INVALID";
                case ContainerError.NotSealed:
                    return "ERROR.CONTAINER_NOT_SEALED";
                case ContainerError.CommReject:
                    return "ERROR.COMM_REJECT";
                default:
                    return "ERROR.CONTAINER_UNKOWN";
            }
        }
    }
}
