/*
 * Drives a motor controller over the DDCP transport, on top of the generic device-control base
 * class. Control actions go out as emulated keypad presses. GetStatus polls the keypad LED state
 * with a neutral 'no key' press and combines it with the speed reference and an alarm flag into a
 * process-data snapshot. Speed limits and units come from drive parameters read through the
 * variable value service, and the parameter set is chosen by whether the drive-type text marks the
 * drive as using reference limits; that choice is read once and cached. While KeepAlive is set, a
 * timer tick pushes status to subscribers, and a version counter stops the tick from overwriting a
 * concurrent KeepAlive change.
 */
namespace App {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GARDEZO.Core.Common.Reference;
    using GARDEZO.Core.Common.Return;
    using GARDEZO.Core.Transport.DDCP.Control;
    using GARDEZO.Core.Variable;
    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Device.Control;
    using GARDEZO.Core.Common.Variable;
    using GARDEZO.Core.Drive.Data;
    using GARDEZO.Core.Platform.Threading.Tasks;
    using GARDEZO.Core.Transport.DDCP.Alarms;
    
    public class DdcpDriveDevice : DeviceControlBase
    {
        private const int DefaultDelayMs = 1000;
        private readonly GARDEZO.Core.Variable.ICachedVariableValueService cachedVariableValueService;
        private readonly GARDEZO.Core.Transport.DDCP.Control.IDDCPDriveControlService driveControlService;
        private readonly GARDEZO.Core.Transport.DDCP.Alarms.IDDCPAlarmService alarmService;
        private readonly GARDEZO.Core.Platform.Threading.Tasks.ICurrentTask currentTask;
        private readonly GARDEZO.Core.Common.Reference.IReferenceFactory referenceFactory;
        /// <summary>
        /// Backing delegate for StatusUpdatedEvent; it is written only through the compare-and-swap
        /// loops in the event accessors and is read directly by OnStatusTimerTick.
        /// </summary>
        private GARDEZO.Core.Device.Control.DeviceStatusUpdated statusUpdated;

        // Parameter indices
        private const int MotorSpeedUnitParameterIndex = 2;
        private const int MotorSpeedUnitHz = 1;
        private const int SpeedReferenceIndex = 2;
        private const int DriveTypeParameterIndex = 1540;
        private const int ReferenceRangeParameterIndex = 300;
        private const int ReferenceUnitParameterIndex = 301;
        private const int ReferenceMinParameterIndex = 302;
        private const int ReferenceMaxParameterIndex = 303;
        private const int SpeedLowLimitRpmParameterIndex = 411;
        private const int SpeedLowLimitHzParameterIndex = 412;
        private const int SpeedHighLimitRpmParameterIndex = 413;
        private const int SpeedHighLimitHzParameterIndex = 414;
        /// <summary>
        /// Last known speed reference in reference units. The SpeedReference setter sets it and
        /// every GetStatus call refreshes it; it stays null until one of them runs.
        /// </summary>
        private double? speedReference;
        /// <summary>
        /// Null until UsesReferenceLimits first runs, then fixed for the life of the instance, even
        /// when that first read failed.
        /// </summary>
        private bool? usesReferenceLimits;
        /// <summary>
        /// Written only under keepAliveLock. keepAliveVersion is bumped on every KeepAlive set, so
        /// the timer tick can tell whether its own temporary clear was superseded.
        /// </summary>
        private bool keepAlive;
        private readonly object keepAliveLock = new object();
        private int keepAliveVersion;
        public DdcpDriveDevice(
            GARDEZO.Core.Transport.DDCP.Control.IDDCPDriveControlService driveControlService,
            GARDEZO.Core.Variable.IVariableValueService variableValueService,
            GARDEZO.Core.Variable.ICachedVariableValueService cachedVariableValueService,
            GARDEZO.Core.Drive.Data.IDataModelService dataModelService,
            GARDEZO.Core.Transport.DDCP.Alarms.IDDCPAlarmService alarmService,
            GARDEZO.Core.Platform.Threading.Tasks.ICurrentTask currentTask,
            GARDEZO.Core.Common.Reference.IReferenceFactory referenceFactory,
            GARDEZO.Core.Common.Logger.ILogger logger)
            : base(variableValueService, dataModelService, logger)
        {
            this.currentTask = currentTask;
            this.cachedVariableValueService = cachedVariableValueService;
            this.driveControlService = driveControlService;
            this.alarmService = alarmService;
            this.referenceFactory = referenceFactory;
        }
        
        /// <summary>
        /// Adds and removes handlers without a lock. Each loop builds a new delegate from a
        /// snapshot and publishes it with CompareExchange, retrying if another thread replaced the
        /// field in between, so concurrent subscriptions and removals are not lost.
        /// </summary>
        public override event GARDEZO.Core.Device.Control.DeviceStatusUpdated StatusUpdatedEvent
        {
            add
            {
                GARDEZO.Core.Device.Control.DeviceStatusUpdated a;
                GARDEZO.Core.Device.Control.DeviceStatusUpdated b =
                    this.statusUpdated;
                do
                {
                    a = b;
                    GARDEZO.Core.Device.Control.DeviceStatusUpdated c =
                        (GARDEZO.Core.Device.Control.DeviceStatusUpdated)System.Delegate.Combine(a, value);
                    b = System.Threading.Interlocked.CompareExchange(
                        ref this.statusUpdated,
                        c,
                        a);
                }
                while ((object)b != (object)a);
            }
            remove
            {
                GARDEZO.Core.Device.Control.DeviceStatusUpdated a;
                GARDEZO.Core.Device.Control.DeviceStatusUpdated b =
                    this.statusUpdated;
                do
                {
                    a = b;
                    GARDEZO.Core.Device.Control.DeviceStatusUpdated c =
                        (GARDEZO.Core.Device.Control.DeviceStatusUpdated)System.Delegate.Remove(a, value);
                    b = System.Threading.Interlocked.CompareExchange(
                        ref this.statusUpdated,
                        c,
                        a);
                }
                while ((object)b != (object)a);
            }
        }

        /// <summary>
        /// Publishes one status snapshot when keep-alive is on. It clears keepAlive under the lock
        /// before calling GetStatus, so an overlapping tick sees false and returns instead of
        /// polling the drive twice. Afterwards it restores true only if keepAliveVersion is
        /// unchanged, so a KeepAlive set made during the callback is kept. If GetStatus or a
        /// handler throws, the error is logged and the flag stays cleared, and later ticks do
        /// nothing until KeepAlive is set again.
        /// </summary>
        private void OnStatusTimerTick(object state)
        {
            // Unlocked early exit; the locked check below is the one that decides.
            if (!this.KeepAlive)
            {
                return;
            }
            
            try
            {
                int version;
                lock (this.keepAliveLock)
                {
                    if (!this.keepAlive)
                    {
                        return;
                    }
                    this.keepAlive = false;
                    version = this.keepAliveVersion;
                }
                if (this.statusUpdated != null)
                {
                    this.statusUpdated.Invoke(this.GetStatus());
                }
                
                lock (this.keepAliveLock)
                {
                    if (this.keepAliveVersion == version)
                    {
                        this.keepAlive = true;
                    }
                }
            }
            catch (System.Exception a)
            {
                this.logger.Error(
                    EncodedStrings.DecodeString(64591),
                    a);
            }
        }

        /// <summary>
        /// Reads the drive-type parameter (1540) once and reports true when its text contains a
        /// specific marker. A failed read counts as false, and that false is cached as well, so the
        /// read is not retried.
        /// </summary>
        private bool UsesReferenceLimits
        {
            get
            {
                if (this.usesReferenceLimits.HasValue)
                {
                    return this.usesReferenceLimits.Value;
                }
                
                GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Common.Variable.IVariableValue> a =
                    this.variableValueService.GetVariableValue(
                        this.referenceFactory.CreateDdcpReference(DriveTypeParameterIndex, 0, 0, 0, false), 0, null);
                if (a.Ok && a.Value.ValueAsString.Contains(EncodedStrings.DecodeString(69558)))
                {
                    this.usesReferenceLimits = new bool?(true);
                }
                else
                {
                    this.usesReferenceLimits = new bool?(false);
                }
                return this.usesReferenceLimits.Value;
            }
        }

        /// <summary>
        /// Reads are unlocked. Every set, even to the same value, bumps the version, so a timer
        /// tick already in progress will not overwrite it.
        /// </summary>
        public override bool KeepAlive
        {
            get
            {
                return this.keepAlive;
            }
            set
            {
                lock (this.keepAliveLock)
                {
                    this.keepAlive = value;
                    this.keepAliveVersion++;
                }
            }
        }

        public override void SignalAppClosing()
        {
            this.driveControlService.SendCloseConnectionIndication();
        }

        /// <summary>
        /// The getter returns the cached value. When nothing is cached it polls the drive through
        /// GetStatus, which fills the cache as a side effect, and returns 0 if there is still
        /// nothing. The setter caches the value unscaled and sends it to the drive in thousandths,
        /// truncated: 25.5 is sent as 25500 and 12.3456 as 12345.
        /// </summary>
        public override double SpeedReference
        {
            get
            {
                if (!this.speedReference.HasValue)
                {
                    var status = this.GetStatus();
                }
                if (!this.speedReference.HasValue)
                {
                    return 0;
                }
                
                return this.speedReference.Value;
            }
            set
            {
                this.speedReference = new double?(value);
                this.driveControlService.SetSpeedReference((int)(value * 1000.0));
                this.logger.DebugWithFormat(
                    EncodedStrings.DecodeString(69563),
                    value);
            }
        }

        /// <summary>
        /// Takes one of two paths, chosen by UsesReferenceLimits. Without reference limits it reads
        /// the motor speed unit (2), the low limit in Hz (412) and the low limit in RPM (411) in
        /// one request. A unit value of 1 selects the Hz value, stored in tenths (500 gives 50.0);
        /// any other unit returns the RPM value unscaled. With reference limits, range parameter
        /// 300 decides: 0 or a failed read returns minimum 302 in thousandths, and any other value
        /// returns the negated maximum 303 (50000 gives -50.0). Every other failed read returns 0.
        /// </summary>
        public override double SpeedReferenceMin
        {
            get
            {
                if (!this.UsesReferenceLimits)
                {
                    GARDEZO.Core.Common.Return.IServiceReturn<System.Collections.Generic.IList<GARDEZO.Core.Common.Variable.IVariableValue>> a =
                        this.variableValueService.GetVariableValues(
                            new System.Collections.Generic.List<GARDEZO.Core.Common.Reference.IReference>
                                {
                                    this.referenceFactory.CreateDdcpReference(
                                        MotorSpeedUnitParameterIndex,
                                        0,
                                        0,
                                        0,
                                        false),
                                    this.referenceFactory.CreateDdcpReference(
                                        SpeedLowLimitHzParameterIndex,
                                        0,
                                        0,
                                        0,
                                        false),
                                    this.referenceFactory.CreateDdcpReference(
                                        SpeedLowLimitRpmParameterIndex,
                                        0,
                                        0,
                                        0,
                                        false)
                                },
                            null,
                            null);
                    if (!a.Ok)
                    {
                        return 0;
                    }
                    // Results come back in request order: [0] unit, [1] Hz limit, [2] RPM limit.
                    if (System.Convert.ToInt32(a.Value[0].ValueAsDouble) != 1)
                    {
                        return a.Value[2].ValueAsDouble;
                    }
                    return a.Value[1].ValueAsDouble / 10.0;
                }
                
                GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Common.Variable.IVariableValue> a2 =
                    this.variableValueService.GetVariableValue(
                        this.referenceFactory.CreateDdcpReference(ReferenceRangeParameterIndex, 0, 0, 0, false), 0, null);
                GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Common.Variable.IVariableValue> a3;
                // A range read that fails is handled the same as range 0.
                if (!a2.Ok || System.Convert.ToInt32(a2.Value.ValueAsDouble) == 0)
                {
                    a3 =
                        this.variableValueService.GetVariableValue(
                            this.referenceFactory.CreateDdcpReference(ReferenceMinParameterIndex, 0, 0, 0, false), 0, null);
                    if (!a3.Ok)
                    {
                        return 0;
                    }
                    return a3.Value.ValueAsDouble / 1000.0;
                }
                else
                {
                    GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Common.Variable.IVariableValue> a4 =
                        this.variableValueService.GetVariableValue(
                            this.referenceFactory.CreateDdcpReference(ReferenceMaxParameterIndex, 0, 0, 0, false), 0, null);
                    if (!a4.Ok)
                    {
                        return 0;
                    }
                    return a4.Value.ValueAsDouble / 1000.0 * -1.0;
                }
            }
        }

        /// <summary>
        /// Mirrors SpeedReferenceMin, using high-limit parameters 414 (Hz, in tenths) and 413
        /// (RPM). With reference limits it returns maximum 303 in thousandths whatever the range
        /// setting is, so 50000 gives 50.0. Failed reads return 0.
        /// </summary>
        public override double SpeedReferenceMax
        {
            get
            {
                if (!this.UsesReferenceLimits)
                {
                    GARDEZO.Core.Common.Return.IServiceReturn<System.Collections.Generic.IList<GARDEZO.Core.Common.Variable.IVariableValue>> a =
                        this.variableValueService.GetVariableValues(
                            new System.Collections.Generic.List<GARDEZO.Core.Common.Reference.IReference>
                                {
                                    this.referenceFactory.CreateDdcpReference(
                                        MotorSpeedUnitParameterIndex,
                                        0,
                                        0,
                                        0,
                                        false),
                                    this.referenceFactory.CreateDdcpReference(
                                        SpeedHighLimitHzParameterIndex,
                                        0,
                                        0,
                                        0,
                                        false),
                                    this.referenceFactory.CreateDdcpReference(
                                        SpeedHighLimitRpmParameterIndex,
                                        0,
                                        0,
                                        0,
                                        false)
                                },
                            null,
                            null);
                    if (!a.Ok)
                    {
                        return 0;
                    }
                    // Same result order as the request list: unit, Hz limit, RPM limit.
                    if (System.Convert.ToInt32(a.Value[0].ValueAsDouble) != 1)
                    {
                        return a.Value[2].ValueAsDouble;
                    }
                    return a.Value[1].ValueAsDouble / 10.0;
                }
                else
                {
                    GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Common.Variable.IVariableValue> a =
                        this.variableValueService.GetVariableValue(
                            this.referenceFactory.CreateDdcpReference(ReferenceMaxParameterIndex, 0, 0, 0, false), 0, null);
                    if (!a.Ok)
                    {
                        return 0;
                    }
                    return a.Value.ValueAsDouble / 1000.0;
                }
            }
        }

        /// <summary>
        /// Without reference limits, returns one of two fixed unit strings, depending on whether
        /// motor speed unit parameter 2 equals 1. If that read fails, or reference limits are in
        /// use, it formats the menu item of reference unit parameter 301 instead. It returns null
        /// when no menu item comes back or the first one is null.
        /// </summary>
        public override string SpeedReferenceUnit
        {
            get
            {
                if (!this.UsesReferenceLimits)
                {
                    GARDEZO.Core.Common.Return.IServiceReturn<GARDEZO.Core.Common.Variable.IVariableValue> a =
                        this.variableValueService.GetVariableValue(
                            this.referenceFactory.CreateDdcpReference(
                                MotorSpeedUnitParameterIndex,
                                0,
                                0,
                                0,
                                false),
                            0,
                            null);
                    if (a.Ok)
                    {
                        if (System.Convert.ToInt32(a.Value.ValueAsDouble) != 1)
                        {
                            return EncodedStrings.DecodeString(69616);
                        }
                        return EncodedStrings.DecodeString(69623);
                    }
                }
                
                System.Collections.Generic.IList<GARDEZO.Core.Drive.Data.IMenuItem> a2 =
                    this.dataModelService.GetMenuItems(
                        new System.Collections.Generic.List<GARDEZO.Core.Common.Reference.IReference>
                            {
                                this.referenceFactory.CreateDdcpReference(
                                    ReferenceUnitParameterIndex,
                                    0,
                                    0,
                                    0,
                                    false)
                            });
                if (a2.Count > 0)
                {
                    if (a2[0] != null)
                    {
                        // Evicts the cache entry for this reference before the menu item's value
                        // is formatted.
                        this.cachedVariableValueService.RemoveVariableValueFromCache(a2[0].Reference);
                        return a2[0].GetFormattedValue(GARDEZO.Core.Drive.Data.MenuItemProperty.Value);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Presses the Hand key when handsOn is true and the Auto key otherwise; only a hand start
        /// is logged.
        /// </summary>
        public override void StartMotor(bool handsOn = true)
        {
            if (handsOn)
            {
                logger.DebugWithFormat(
                    EncodedStrings.DecodeString(69628));
            }
            this.driveControlService.SendKeyboadPress(
                handsOn
                    ? GARDEZO.Core.Transport.DDCP.Control.Keys.HandKeyboardBit
                    : GARDEZO.Core.Transport.DDCP.Control.Keys.AutoKeyboardBIt);
        }

        /// <summary>
        /// Stops by pressing the keypad Off key and logs the request.
        /// </summary>
        public override void StopMotor(bool coastStop = false)
        {
            logger.DebugWithFormat(
                EncodedStrings.DecodeString(69665));
            this.driveControlService.SendKeyboadPress(GARDEZO.Core.Transport.DDCP.Control.Keys.OffKeyboardBit);
        }

        /// <summary>
        /// Clears active faults by pressing the keypad Reset key.
        /// </summary>
        public override void ResetActiveFaults()
        {
            this.driveControlService.SendKeyboadPress(GARDEZO.Core.Transport.DDCP.Control.Keys.ResetKeyboardBit);
        }

        /// <summary>
        /// Starts winking, blocks the current task for timeMs, then stops winking. Stop is
        /// attempted only after a successful start. Each failure is logged, and nothing is thrown.
        /// </summary>
        public override void BlinkLed(int timeMs)
        {
            if (this.driveControlService.StartWinking())
            {
                this.currentTask.Delay(timeMs);
                if (!driveControlService.StopWinking())
                {
                    logger.ErrorWithFormat(
                        EncodedStrings.DecodeString(69692));
                }
            }
            else
            {
                logger.ErrorWithFormat(
                    EncodedStrings.DecodeString(69739));
            }
        }

        /// <summary>
        /// Polls the drive and builds a snapshot. The speed-reference call returns two values in
        /// thousandths: the first refreshes the cached SpeedReference and the second becomes
        /// ActualSpeedInReferenceUnits. Motor direction is Forward when the MotorRotatingClockwise
        /// alarm flag is false and Backward when it is true.
        /// </summary>
        public override GARDEZO.Core.Device.Control.IProcessData GetStatus()
        {
            int d;
            int setref;
            this.driveControlService.GetSpeedReference(out d, out setref);
            bool isRunning = !this.alarmService.GetActiveAlarms().MotorRotatingClockwise;
            this.speedReference = new double?(d / 1000.0);
            logger.DebugWithFormat(
                EncodedStrings.DecodeString(69788),
                setref / 1000.0,
                this.speedReference);
            // Sending the NoKeyPressed code returns the keypad status flags without pressing any
            // key, and those flags are how LED and reference state are read.
            GARDEZO.Core.Transport.DDCP.Control.KeyPressStatus a =
                this.driveControlService.SendKeyboadPress(GARDEZO.Core.Transport.DDCP.Control.Keys.NoKeyPressed);
            GARDEZO.Core.Device.Control.ControlPlace controlPlace =
                GARDEZO.Core.Device.Control.ControlPlace.NotAvailable;
            GARDEZO.Core.Device.Control.ControlState b;
            // The Hand LED takes precedence over the Auto LED, and neither lit means Off.
            // MotorState below is StandStill only for Off.
            if ((a & GARDEZO.Core.Transport.DDCP.Control.KeyPressStatus.HandLedOn) != 0)
            {
                b = GARDEZO.Core.Device.Control.ControlState.HandOn;
            }
            else if ((a & GARDEZO.Core.Transport.DDCP.Control.KeyPressStatus.AutoLedOn) != 0)
            {
                b = GARDEZO.Core.Device.Control.ControlState.AutoOn;
            }
            else
            {
                b = GARDEZO.Core.Device.Control.ControlState.Off;
            }
            
            // LocalRefActive takes precedence over the Auto LED for the control place; with
            // neither flag, the place stays NotAvailable. Example: flags HandLedOn and
            // LocalRefActive give HandOn, Local and Running.
            if ((a & GARDEZO.Core.Transport.DDCP.Control.KeyPressStatus.LocalRefActive) != 0)
            {
                controlPlace = GARDEZO.Core.Device.Control.ControlPlace.Local;
            }
            else if ((a & GARDEZO.Core.Transport.DDCP.Control.KeyPressStatus.AutoLedOn) != 0)
            {
                controlPlace = GARDEZO.Core.Device.Control.ControlPlace.Remote;
            }
            
            return new ProcessDataSnapshot
            {
                ActualSpeedInReferenceUnits = setref / 1000.0,
                MotorDirection =
                    (isRunning ? GARDEZO.Core.Device.Control.MotorDirection.Forward : GARDEZO.Core.Device.Control.MotorDirection.Backward),
                MotorState =
                    (b == GARDEZO.Core.Device.Control.ControlState.Off ? GARDEZO.Core.Device.Control.MotorState.StandStill : GARDEZO.Core.Device.Control.MotorState.Running),
                ControlState = b,
                ControlPlace = controlPlace
            };
        }
    }
}
