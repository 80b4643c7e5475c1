/*
 * Datalogger configuration that also carries an optional operator type. The second constructor
 * copies sample rate, trigger position, mode, overwrite and memory type from an existing config,
 * then sets the operator type.
 */
using GARDEZO.Core.Datalogger;

namespace App
{
    public class OperatorDataloggerSettings : DataloggerConfig
    {
        public OperatorDataloggerSettings(ushort sampleRate, byte triggerPosition, TriggerMode mode, OverWriteType overWrite, MemoryType disk)
            : base(sampleRate, triggerPosition, mode, overWrite, disk) { }

        public OperatorDataloggerSettings(DataloggerConfig config, OperatorType operatorType)
            : this(config.SampleRate, config.TriggerPosition,
                config.Mode, config.OverWrite,
                config.Disk) { OperatorType = operatorType; }

        /// <summary>
        /// Null means no operator type; the five-value constructor leaves it null.
        /// </summary>
        private OperatorType? operatorTypeValue;
        public override OperatorType? OperatorType { get { return operatorTypeValue; } set { operatorTypeValue = value; } }
    }
}
