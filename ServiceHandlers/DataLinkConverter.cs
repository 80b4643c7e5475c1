/*
 * Converts between connection-type strings and the DataLinkKind enum, aliased here as
 * ConnectionKind, in both directions. The serial, ethernet and CAN names map to GARDETRO, DERBY
 * and SAFEBOX and back again. Any other string maps to DOTSAFE, and DOTSAFE maps back to an empty
 * string with a logged error, so an unrecognised name does not survive a round trip.
 */
using NativeBridge;
using ConnectionKind = App.SafetyConfig.DataLinkKind;
using Safe.Adapter.ServiceInteraction.Payload.Error;

namespace ServiceHandlers {
    internal static class DataLinkConverter {
        internal static ConnectionKind ToDataLinkType(string connectionType) {
            // The string equality here is ordinal and case-sensitive; a null or differently cased
            // name falls through to DOTSAFE.
            if (connectionType == ConnectionTypes.SerialConnection) return ConnectionKind.GARDETRO;
            if (connectionType == ConnectionTypes.EthernetConnection) return ConnectionKind.DERBY;
            if (connectionType == ConnectionTypes.CanConnection) return ConnectionKind.SAFEBOX;
            return ConnectionKind.DOTSAFE;
        }
        internal static string ToDataLinkName(ConnectionKind dataLink, ILogger logger) {
            switch (dataLink) {
                case ConnectionKind.GARDETRO:
                    return ConnectionTypes.SerialConnection;
                case ConnectionKind.DERBY:
                    return ConnectionTypes.EthernetConnection;
                case ConnectionKind.SAFEBOX:
                    return ConnectionTypes.CanConnection;
                // DOTSAFE has no name of its own and is handled like any unlisted value.
                case ConnectionKind.DOTSAFE:
                default:
                    logger.Error("Unkown DataLink {0}", dataLink);
                    return string.Empty;
            }
        }
    }
}
