/*
 * Builds a lookup from each handler's Name to the handler, and answers lookups by name with that
 * handler or null. The set is fixed at construction, because registration is private.
 */
using System.Collections.Generic;
using System.Linq;
using NativeBridge;

namespace ActionBus
{
    public class ActionRegistry : IHandlerRegistry
    {
        private readonly Dictionary<string, INativeCallHandler> _actionHandlers;

        public ActionRegistry(IList<INativeCallHandler> actionHandlers)
        {
            _actionHandlers = new Dictionary<string, INativeCallHandler>();
            // A null list leaves the registry empty rather than failing.
            if (actionHandlers == null) return;
            foreach (var actionHandler in actionHandlers)
            {
                RegisterHandler(actionHandler);
            }
        }

        private void RegisterHandler(string name, INativeCallHandler handler)
        {
            // Dictionary.Add throws on a duplicate or null name, so two handlers with the same
            // Name stop construction.
            _actionHandlers.Add(name, handler);
        }

        private void RegisterHandler(INativeCallHandler handler)
        {
            RegisterHandler(handler.Name, handler);
        }

        public IEnumerable<string> HandlerNames => _actionHandlers.Keys.ToList();

        public INativeCallHandler GetHandler(string name)
        {
            if (!_actionHandlers.ContainsKey(name))
            {
                return null;
            }
            return _actionHandlers[name];
        }
    }
}
