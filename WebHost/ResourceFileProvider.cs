/*
 * Looks up an embedded resource named ResourcePrefix plus the given path and reports whether a
 * stream was found; the path must already be in dotted manifest form. Lookup exceptions are logged
 * as warnings and yield false, and ResourceRoot is always None.
 */
using System;
using System.IO;
using System.Reflection;

namespace WebHost
{
    public class ResourceFileProvider : FileProviderBase
    {
        #region Fields    

        private readonly ILogger _logger;

        #endregion

        #region Public

        public ResourceFileProvider(ILogger logger)
        {
            _logger = logger;
        }

        public ResourceRootInfo ResourceRoot
        {
            get { return ResourceRootInfo.None; }
        }

        public bool TryGetResource(string path, out Stream ms)
        {
            bool retVal = false;
            ms = null;

            try
            {
                ms = Assembly.GetExecutingAssembly().GetManifestResourceStream(LocalServerViewModel.ResourcePrefix + path);
                retVal = ms != null;
            }
            catch (Exception ex)
            {
                _logger.Warning("Failed to load resource: {0}, Assembly: {1} {2}", path, Assembly.GetExecutingAssembly().FullName, ex);
            }

            return retVal;
        }

        #endregion
    }
}
