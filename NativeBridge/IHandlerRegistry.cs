/*
 * Registry listing handler names and resolving each name to an INativeCallHandler.
 */
namespace NativeBridge
{
    using System.Collections.Generic;

    public interface IHandlerRegistry
    {
        IEnumerable<string> HandlerNames { get; }
        INativeCallHandler GetHandler(string handlerName);
    }
}
