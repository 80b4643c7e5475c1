using System;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Datalogger.Trigger;

namespace GARDEZO.Core.Datalogger.Signal
{
    /// <summary>
    /// Creates datalogger signals.
    /// </summary>
    public interface IDataloggerSignalFactory
    {
        IDataloggerSignal CreateSignal(UInt32 dataType, Int16 index, bool isReadOnlyParameter = false, bool isSystemIndex = false);

        IDataloggerSignal CreateSignal(IReference reference, bool isReadOnlyParameter = false);

        IDataloggerSignal CreateSignalWithCategory(UInt32 dataType, IReference reference, SignalCategoryType signalCategory, string additionalDetailsKey);

        IDataloggerTrigger CreateTriggerFromReference(IReference reference, Int32 signalId, OperatorType operatorType, bool value, bool isV100 = false);
    }
}
