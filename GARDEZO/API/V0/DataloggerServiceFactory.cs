using GARDEZO.API.Common.Mapping;
using GARDEZO.Core.Datalogger;

namespace GARDEZO.API.V0
{
    /// <summary>
    /// Factory to create dataloggers
    /// </summary>
    /// <inheritdoc cref="Core.Datalogger.IDataloggerServiceFactory"/>
    public class DataloggerServiceFactory : MappableBase<IDataloggerServiceFactory>
    {
        #region Constructor
        /// <summary>
        /// Constructs a new instance
        /// </summary>
        /// <param name="original"></param>
        public DataloggerServiceFactory(IDataloggerServiceFactory original)
            : base(original)
        {
        }
        #endregion

        #region Impl. IDataloggerServiceFactory
        /// <inheritdoc cref="Core.Datalogger.IDataloggerServiceFactory.Create(DataloggerType)"/>
        public IDataloggerService Create(DataloggerType dataloggerType)
        {
            // The logger is created by the core factory; each call may give a new logger.
            return this.OriginalObject.Create(dataloggerType);
        }
        #endregion
    }
}
