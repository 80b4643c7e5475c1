using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload.FileDialog
{
    /// <inheritdoc cref="FileDialogRequestBase"/>
    [DataContract]
    public class OpenFileDialogRequest: FileDialogRequestBase
    {
    }
}
