using System;
using GARDEZO.Core.Common.Reference;

namespace GARDEZO.Core.Datalogger.Trigger
{
    /// <summary>
    /// Creates datalogger triggers and their operations.
    /// </summary>
    public interface IDataloggerTriggerFactory
    {
        IDataloggerTrigger CreateTriggerFromReference(IReference reference, Int32 signalId, OperatorType operatorType, bool value, bool isV100 = false);

        IDataloggerTrigger CreateTrigger(IDataloggerSignal signal, OperatorType operatorType, string referenceValue1, bool isBitmaskOperation = false, bool trigOnFault = false, Int32 faultSignalId = 0, string referenceValue2 = "");

        ILogicalOperation CreateOperation(IDataloggerSignal signal, string value, string value2, bool v100, OperatorType operatorType, string operation, bool trigOnFault, Int32 faultSignalId = 0);
    }
}
