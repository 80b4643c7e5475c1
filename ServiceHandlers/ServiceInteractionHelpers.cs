/*
 * Resolves a document stream by first finding the registered assembly with the matching id in a
 * list supplied at construction. It then lets that assembly open the document. When no id matches,
 * a warning is logged and the lookup reports failure with a null stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Safe.Adapter.ServiceInteraction.Payload;
using Safe.Core.Container;

namespace ServiceHandlers
{
    public class AssemblyResourceResolver : ResourceResolverBase
    {
        private readonly ILogger _logger;

        /// <summary>
        /// Stored as given and searched in index order on each lookup.
        /// </summary>
        private readonly IList<RegisteredAssembly> _registeredAssemblies;

        public AssemblyResourceResolver(IList<RegisteredAssembly> registeredAssemblies, ILogger logger)
        {
            _logger = logger;
            _registeredAssemblies = registeredAssemblies;
        }

        /// <summary>
        /// Returns whatever the matched assembly's own TryOpenStream reports. On a miss, the out
        /// value is set to null and the result is false.
        /// </summary>
        public bool TryOpenStream(AssemblyId assemblyId, string documentId, out Stream document)
        {
            RegisteredAssembly p = GetRegisteredAssembly(assemblyId);

            if (p != null)
            {
                return p.TryOpenStream(documentId, out document);
            }

            document = null;
            return false;
        }

        // Gets the registered assembly that has the given id.
        private RegisteredAssembly GetRegisteredAssembly(AssemblyId assemblyId)
        {
            // Linear scan. If ids repeat, the first entry in list order wins.
            for (int i = 0; i < _registeredAssemblies.Count; ++i)
            {
                RegisteredAssembly ra = _registeredAssemblies[i];

                if (ra.Id == assemblyId)
                {
                    return ra;
                }
            }

            _logger.Warn("Failed to find registered assembly with Id {0}", assemblyId);

            return null;
        }
    }
}
