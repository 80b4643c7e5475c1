using System.Collections.Generic;
using GARDEZO.Core.Datalogger.Trigger;

namespace GARDEZO.Core.Datalogger.Settings
{
    /// <summary>
    /// Creates datalogger settings.
    /// </summary>
    public interface IDataloggerSettingsFactory
    {
        IDataloggerSettings CreateSettings(IList<IDataloggerSignal> signals, IDataloggerTrigger trigger, IDataloggerConfig config, DataloggerType type);
    }
}
