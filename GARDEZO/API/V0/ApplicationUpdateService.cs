using GARDEZO.API.Common.Mapping;
using GARDEZO.Core.Drive.Application;

namespace GARDEZO.API.V0
{
    /// <summary>
    /// Service for updating applications and firmware files
    /// </summary>
    /// <inheritdoc cref="Core.Drive.Application.IApplicationUpdateService"/>
    public class ApplicationUpdateService : MappableBase<IApplicationUpdateService>
    {
        #region Constructor
        /// <summary>
        /// Constructs a new instance
        /// </summary>
        /// <param name="original"></param>
        public ApplicationUpdateService(IApplicationUpdateService original)
            : base(original)
        {
        }
        #endregion

        #region Impl. IApplicationUpdateService
        /// <inheritdoc cref="Core.Drive.Application.IApplicationUpdateService.Execute(Core.Platform.IO.Compression.IArchive)"/>
        public Core.Common.Return.IServiceReturn Execute(Core.Platform.IO.Compression.IArchive archive)
        {
            // Returns the core service result unchanged; the archive is not checked here.
            return this.OriginalObject.Execute(archive);
        }
        #endregion
    }
}
