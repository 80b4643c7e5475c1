/*
 * Creates datalogger adapters for the V100 primary and secondary loggers, and also serves as the
 * factory those adapters use for their parts. The factory passes itself into each adapter, so
 * signals, triggers, configs and settings are built by the methods here. Signals are resolved by
 * reference kind through the cached variable service. Triggers become a LogicalGroup of
 * RelationalCondition entries chosen by the operator type. Configs and settings simply wrap the
 * given values. The index-based signal overload and reference-based triggers are not supported and
 * throw.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.FileSystem;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Datalogger;
using GARDEZO.Core.Datalogger.Config;
using GARDEZO.Core.Datalogger.Settings;
using GARDEZO.Core.Datalogger.Signal;
using GARDEZO.Core.Datalogger.Trigger;
using GARDEZO.Core.Platform.IO.Compression;
using GARDEZO.Core.Platform.Timers;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Variable;

namespace App
{
    public class DataloggerServiceFactory2 : IDataloggerServiceFactory, IDataloggerTriggerFactory, IDataloggerSignalFactory, IDataloggerConfigFactory, IDataloggerSettingsFactory, ITriggerFactory
    {
        #region Variables

        /// <summary>
        /// Passed to every adapter this factory creates, so all of them share one datalogger
        /// object.
        /// </summary>
        private readonly IDataloggerObject m_dataloggerObject;
        private readonly IFileSystemService m_fileSystemService;
        private readonly ITimerFactory m_timerFactory;
        private readonly IReferenceFactory m_referenceFactory;
        private readonly ICachedVariableValueService m_variableCacheService;
        private readonly ILogger m_logger;
        private readonly IArchiveFactory m_archiveFactory;

        public DataloggerServiceFactory2(IDataloggerObject dataloggerObject, IFileSystemService fileSystemService, ITimerFactory timerFactory, IReferenceFactory referenceFactory, ICachedVariableValueService variableCacheService, ILogger logger, IArchiveFactory archiveFactory)
        {
            m_dataloggerObject = dataloggerObject;
            m_fileSystemService = fileSystemService;
            m_timerFactory = timerFactory;
            m_referenceFactory = referenceFactory;
            m_variableCacheService = variableCacheService;
            m_logger = logger;
            m_archiveFactory = archiveFactory;
        }
        #endregion

        #region Public Methods

        #region Create        

        public IDataloggerService Create(DataloggerType dataloggerType)
        {
            // These timeout values and the performance-test flag are passed unchanged to every
            // adapter.
            const short standardTimeOut = 1000;
            const short eraseTimerTimeout = 10000;
            const bool isPerfomanceTest = false;

            if (!ValidateDataloggerType(dataloggerType))
            {
                // The resource message is formatted with the type's name.
                throw new NotSupportedException(String.Format(Resources.DataloggerNotSupportTypeExceptionMsg /* Datalogger type {0} is not supported */, dataloggerType.ToString()));
            }

            // Passing this gives the adapter this class as its signal, trigger, config and
            // settings factory. Each adapter also gets its own new timer.
            return new DataloggerAdapter(m_dataloggerObject, m_fileSystemService, dataloggerType, m_timerFactory.Create(), this, m_referenceFactory, m_variableCacheService, m_logger, m_archiveFactory, standardTimeOut, eraseTimerTimeout, isPerfomanceTest);
        }

        #endregion

        public IDataloggerSignal CreateSignal(UInt32 dataType, Int16 index, bool isReadOnlyParameter = false, bool isSystemIndex = false)
        {
            // Index-based signals always throw; callers must use the reference overload.
            throw new NotSupportedException(Resources.ValueNotSupported/* This value is not supported. */);
        }

        /// <summary>
        /// Create Signal with IReference only.
        /// </summary>
        public IDataloggerSignal CreateSignal(IReference reference, bool isReadOnlyParameter = false)
        {
            // This stays null when the reference type matches none of the three branches, which
            // makes the method return null further down.
            IServiceReturn<IVariableValue> signalRef = null;
            SignalCategoryType signalCat = SignalCategoryType.VariableName;
            // This is an exact comparison with the interface type, so a ReferenceType that is a
            // subtype or another type matches no branch.
            if (reference.ReferenceType == typeof(INameReference))
            {
                // A name reference is first resolved to a variable reference through an
                // MtnReference built from the name with zeros. If that lookup fails, the method
                // returns null before any value is read.
                IServiceReturn<IReference> varRef = m_variableCacheService.FindVariableReference(new MtnReference(reference.Name, 0, 0));
                if (!varRef.Ok)
                {
                    return null;
                }
                // The cached value is read only to learn the variable's data type for the signal.
                signalRef = m_variableCacheService.GetCachedVariableValue(varRef.Value, 0, null);
                signalCat = SignalCategoryType.VariableName;

            }
            else if (reference.ReferenceType == typeof(IMtrReference))
            {
                signalRef = m_variableCacheService.GetCachedVariableValue(reference, 0, null);
                signalCat = SignalCategoryType.MTR;

            }
            else if (reference.ReferenceType == typeof(IIdReference))
            {
                signalRef = m_variableCacheService.GetCachedVariableValue(reference, 0, null);
                signalCat = SignalCategoryType.ID;

            }

            if (signalRef == null || !signalRef.Ok)
            {
                return null;
            }

            // The category comes from whichever branch matched, and the additional details key is
            // left empty.
            return (CreateSignalWithCategory(signalRef.Value.DataType, reference, signalCat, ""));
        }

        #endregion

        #region IDataloggerSignalFactory

        public IDataloggerSignal CreateSignalWithCategory(UInt32 dataType, IReference reference, SignalCategoryType signalCategory, string additionalDetailsKey)
        {
            // A null reference name becomes an empty string, so the signal's name is never null.
            return new SignalDefinition(dataType, reference.Name ?? "", reference, signalCategory, additionalDetailsKey, false);
        }

        #endregion

        #region IDataloggerTriggerFactory and IDataloggerSignalFactory

        public IDataloggerTrigger CreateTriggerFromReference(IReference reference, Int32 signalId, OperatorType operatorType, bool value, bool isV100 = false)
        {            
            // This always throws, whatever the arguments.
            throw new NotSupportedException(Resources.ValueNotSupported/* This value is not supported. */);
        }

        #endregion

        #region IDataloggerConfigFactory

        public IDataloggerConfig CreateConfig(
            UInt16 sampleRate, 
            byte triggerPosition, 
            TriggerMode triggerMode, 
            OverWriteType overWrite = OverWriteType.Yes, 
            MemoryType memoryType = MemoryType.Flash, 
            SettingsStored settingsStored = SettingsStored.Stored,
            byte logLength = 0)          
        {
            // Only sample rate, trigger position, trigger mode, overwrite and memory type go into
            // the settings object.
            return (new OperatorDataloggerSettings(sampleRate, triggerPosition, triggerMode, overWrite, memoryType));
        }

        #endregion

        #region IDataloggerTriggerFactory

        public IDataloggerTrigger CreateTrigger(IDataloggerSignal signal, OperatorType operatorType, string referenceValue1,
            bool isBitmaskOperation = false, bool trigOnFault = false, Int32 faultSignalId = 0, string referenceValue2 = "")
        {
            // A null signal is given data type 0.
            UInt32 dataType = signal == null ? 0 : signal.DataType;

            // Only a data type of exactly 10 sets the v100 flag passed on to the conditions. The
            // operation string is empty, so the local-operation branch is never reached from here.
            return new TriggerSignal2(signal, CreateOperation(signal, referenceValue1, referenceValue2, dataType == 10, operatorType, "", trigOnFault, faultSignalId));
        }

        public ILogicalOperation CreateOperation(IDataloggerSignal signal, string value, string value2, bool v100, OperatorType operatorType, string operation, bool trigOnFault, Int32 faultSignalId = 0)
        {


            IList<IRelationalOperation> oparray;
            // A null signal again gives type 0. The trailing false is passed as isCfgT300.
            LogicalOperator lOp = CreateOperationString(value, value2, v100, operatorType, operation, out oparray, ((signal == null) ? 0 : signal.DataType), trigOnFault, faultSignalId, false);

            return new LogicalGroup(lOp, oparray);
        }

        private LogicalOperator CreateOperationString(string left, string right, bool v100, OperatorType operatorType, string operation, out IList<IRelationalOperation> oparray, UInt32 iType, bool trigOnFault, Int32 faultSignalId = 0, bool isCfgT300 = false)
        {
            // Or is the default combiner; only the LessThanOneAndGreaterThanTwo case switches it
            // to And.
            LogicalOperator lOp = LogicalOperator.Or;
            oparray = new List<IRelationalOperation>();

            // Range operators split into two conditions. With left "10" and right "20",
            // GreaterThanOneOrLessThanTwo gives greater-than 10 Or less-than 20.
            // LessThanOneAndGreaterThanTwo gives less-than 10 And greater-than 20. In both range
            // cases trigOnFault is ignored.
            if (operatorType == OperatorType.GreaterThanOneOrLessThanTwo || operatorType == OperatorType.LessThanOneAndGreaterThanTwo)
            {
                if (operatorType == OperatorType.GreaterThanOneOrLessThanTwo)
                {
                    oparray.Add(new RelationalCondition(left, v100, iType, OperatorType.GreaterThan, false, false));
                    oparray.Add(new RelationalCondition(right, v100, iType, OperatorType.LessThan, false, false));
                }
                else if (operatorType == OperatorType.LessThanOneAndGreaterThanTwo)
                {
                    lOp = LogicalOperator.And;
                    oparray.Add(new RelationalCondition(left, v100, iType, OperatorType.LessThan, false, false));
                    oparray.Add(new RelationalCondition(right, v100, iType, OperatorType.GreaterThan, false, false));
                }

            }
            else
            {
                // A non-empty operation string always throws here.
                if (!string.IsNullOrEmpty(operation))
                {
                    throw new NotImplementedException("Local operation not supported yet");
                }

                // An empty left value adds no condition. With trigOnFault set, the list then holds
                // only the fault condition; without it, the list is empty and combined with Or.
                if (!string.IsNullOrEmpty(left))
                {
                    oparray.Add(new RelationalCondition(left, v100, iType, operatorType, false, false));
                }
            
                if (trigOnFault)
                {
                    // The fault condition takes the fault signal id as its text value, with the
                    // v100 flag false, type 0, the Off operator and its final flag true.
                    oparray.Add(new RelationalCondition(faultSignalId.ToString(), false, 0, OperatorType.Off, false, true));
                }
            }

            return lOp;
        }
        #endregion

        #region IDataloggerSettingsFactory

        public IDataloggerSettings CreateSettings(IList<IDataloggerSignal> signals, IDataloggerTrigger trigger, IDataloggerConfig config, DataloggerType type)
        {
            // Only the signals, trigger and config go into the settings object.
            return new DataloggerSettings(signals, trigger, config);
        }

        #endregion

        #region Validate Datalogger type
        
        private bool ValidateDataloggerType(DataloggerType dataloggerType)
        {
            // Only the two V100 types are accepted; Create throws for every other type.
            return ((dataloggerType == DataloggerType.V100Primary || dataloggerType == DataloggerType.V100Secondary));
        }

        #endregion
    }
}
