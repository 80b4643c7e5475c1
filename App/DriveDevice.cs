/*
 * Reads a drive's state through the variable value service and turns it into a process data
 * snapshot. GetStatus reads a status word and decodes its bits into device, fault, alarm and
 * control states. It then reads motor speed and the min and max references to derive a speed
 * ratio, a direction and a running state. Status bit 8 can still mark the motor as running when
 * the speed step leaves it NotRunning. SpeedReferenceUnit chains two reads, using the first read's
 * value to build the second read's reference. The motor, LED, fault-reset and app-closing
 * operations and the KeepAlive getter throw with one shared message, and the speed reference
 * properties return zero.
 */
using System.Collections;
using System.Globalization;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Device.Control;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Platform.Timers;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Common.Logger;
using System;

namespace App
{

    public class DriveDevice : DeviceControlBase
    {
        /// <summary>
        /// Builds the references for the two chained reads in SpeedReferenceUnit.
        /// </summary>
        private readonly IReferenceFactory referenceFactory;

        /// <summary>
        /// Message carried by every NotImplementedException thrown below.
        /// </summary>
        private readonly string notSupportedMessage =
            EncodedStrings.DecodeString(69113);

        private readonly VariableRequest parameter1502Request =
            new DdcpVariableRequest(1502, 0, 7,
                EncodedStrings.DecodeString(69176), 0);

        /// <summary>
        /// Read first in GetStatus, and its string value is parsed as an unsigned status word.
        /// </summary>
        private readonly VariableRequest statusWordRequest =
            new DdcpVariableRequest(1603, 0, 35,
                EncodedStrings.DecodeString(679), 0);

        private readonly VariableRequest motorSpeedRequest =
            new DdcpVariableRequest(1617, 0, 4,
                EncodedStrings.DecodeString(69181), 0);

        private readonly VariableRequest minReferenceRequest =
            new DdcpVariableRequest(302, 0, 4,
                EncodedStrings.DecodeString(69186), 0);

        /// <summary>
        /// Passes the same decoded string argument as minReferenceRequest and differs only in
        /// parameter number.
        /// </summary>
        private readonly VariableRequest maxReferenceRequest =
            new DdcpVariableRequest(303, 0, 4,
                EncodedStrings.DecodeString(69186), 0);

        public DriveDevice(IVariableValueService variableValueService,
            IDataModelService dataModelService, IReferenceFactory referenceFactory,
            ILogger logger, ITimer timer,
            short timeoutMs = 2000) : base(variableValueService,
            dataModelService, logger)
        {
            this.referenceFactory = referenceFactory;
        }

        public override event DeviceStatusUpdated StatusUpdatedEvent;

        public override void ResetActiveFaults()
        {
            throw new NotImplementedException(notSupportedMessage);
        }

        public override void BlinkLed(int timeMs)
        {
            throw new NotImplementedException(notSupportedMessage);
        }

        public override void SignalAppClosing()
        {
            throw new NotImplementedException(notSupportedMessage);
        }

        public override void StartMotor(bool start)
        {
            throw new NotImplementedException(notSupportedMessage);
        }

        public override void StopMotor(bool stop)
        {
            throw new NotImplementedException(notSupportedMessage);
        }

        public override bool KeepAlive
        {
            get { throw new NotImplementedException(notSupportedMessage); }
            set { }
        }

        /// <summary>
        /// Reads return 0 and writes are discarded.
        /// </summary>
        public override double SpeedReference
        {
            get { return 0; }
            set { }
        }

        public override double SpeedReferenceMin
        {
            get { return 0; }
        }

        public override double SpeedReferenceMax
        {
            get { return 0; }
        }

        public override string SpeedReferenceUnit
        {
            get
            {
                // The first read's value is cast to byte and used as the second index of the
                // reference for the unit read. A value above 255 wraps in an unchecked context,
                // and any read failure or null value gives an empty unit.
                IServiceReturn<IVariableValue> variableValue =
                    variableValueService.GetVariableValue(
                        referenceFactory.CreateFcReference(2, 0, 0, 0), 5, null);
                if (variableValue == null || !variableValue.Ok || variableValue.Value == null)
                    return string.Empty;
                IServiceReturn<IVariableValue> variableValue2 =
                    variableValueService.GetVariableValue(
                        referenceFactory.CreateFcReference(2, (byte) variableValue.Value.ValueAsDouble, 0,
                            0), 9, null);
                if (variableValue2 == null || !variableValue2.Ok || variableValue2.Value == null)
                    return string.Empty;
                return variableValue2.Value.ValueAsString;
            }
        }

        /// <summary>
        /// Each read is checked separately, so a failed read leaves only its own fields unset and
        /// never stops the later reads.
        /// </summary>
        public override IProcessData GetStatus()
        {
            var processData = new ProcessDataSnapshot();
            IServiceReturn<IVariableValue> statusWordValue =
                VariableRequest.ReadValue(variableValueService,
                    statusWordRequest);
            #region StateWord
            // Stays null when the status read fails or is not Ok, so the bit-8 check further down
            // is skipped.
            BitArray bitArray = null;
            if (statusWordValue != null)
            {
                if (statusWordValue.Ok)
                {
                    var text = statusWordValue.Value.ValueAsString;
                    // ChangeType parses with the current culture and throws if the text is not a
                    // valid uint.
                    processData.StatusWord = (uint) Convert.ChangeType(text, typeof(uint));
                    // The uint is cast to int so BitArray can take it, and bit i of the word lands
                    // at index i, least significant first.
                    bitArray = new BitArray(new[] { (int) processData.StatusWord });
                    // Each state is 1 when its bit is clear and 2 when set. For example, word 138
                    // (bits 1, 3 and 7 set) gives DeviceState 2, FaultState 2, AlarmState 2 and
                    // ControlState 1.
                    processData.DeviceState = (DeviceState) (1 + Convert.ToInt32(bitArray[1]));
                    // Any one of bits 3, 4 or 6 is enough to set the fault state.
                    processData.FaultState = (FaultState) (1 + Convert.ToInt32(bitArray[3] | bitArray[4] | bitArray[6]));
                    processData.AlarmState = (AlarmState) (1 + Convert.ToInt32(bitArray[7]));
                    processData.ControlState = (ControlState) (1 + Convert.ToInt32(bitArray[0]));
                }
            }

            #endregion

            IServiceReturn<IVariableValue> motorSpeedValue =
                VariableRequest.ReadValue(variableValueService,
                    motorSpeedRequest);
            IServiceReturn<IVariableValue> minReferenceValue =
                VariableRequest.ReadValue(variableValueService,
                    minReferenceRequest);
            IServiceReturn<IVariableValue> maxReferenceValue =
                VariableRequest.ReadValue(variableValueService,
                    maxReferenceRequest);
            // All three reads must be non-null and Ok, or every speed-related field keeps its
            // snapshot default.
            if (motorSpeedValue != null)
            {
                if (motorSpeedValue.Ok && minReferenceValue != null)
                {
                    if (minReferenceValue.Ok)
                    {
                        if (maxReferenceValue != null && maxReferenceValue.Ok)
                        {
                            // Invariant culture means a decimal point is always read as '.',
                            // whatever the machine's locale.
                            var minReference =
                                (double)
                                    Convert.ChangeType(minReferenceValue.Value.ValueAsString, typeof(double),
                                        CultureInfo.InvariantCulture);
                            var maxReference =
                                (double) Convert.ChangeType(maxReferenceValue.Value.ValueAsString, typeof(double),
                                    CultureInfo.InvariantCulture);
                            var motorSpeed =
                                (double)
                                    Convert.ChangeType(motorSpeedValue.Value.ValueAsString, typeof(double),
                                        CultureInfo.InvariantCulture);
                            // Positive speed is scaled by the max reference and other speeds by
                            // the min reference. For example, 750 with max 1500 gives 0.5, and
                            // -300 with min 600 gives -0.5. A zero min gives 0 for non-positive
                            // speeds.
                            var actualSpeed = motorSpeed > 0 ? motorSpeed/maxReference : minReference != 0 ? motorSpeed/minReference : 0;
                            processData.ActualSpeedInReferenceUnits = actualSpeed;
                            processData.MotorDirection =
                                motorSpeed >= 0 ? MotorDirection.CW : MotorDirection.CCW;
                            processData.MotorState = Math.Abs(motorSpeed) != 0 ? MotorState.Running : MotorState.NotRunning;
                        }
                    }
                }
            }

            // This also covers the case where the speed block was skipped, as long as MotorState
            // is NotRunning at this point.
            if (processData.MotorState == MotorState.NotRunning)
            {
                // Bit 8 of the status word can override a zero or unread speed and mark the motor
                // running.
                if (bitArray != null && bitArray[8])
                {
                    processData.MotorState = MotorState.Running;
                }
            }
        
            // The snapshot is returned even after failed reads and holds only the fields whose
            // reads succeeded.
            return processData;
        }
    }
}
