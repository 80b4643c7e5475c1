/*
 * Mutable holder for datalogger settings behind IDataloggerConfig. The constructor fills sample
 * rate, trigger position, trigger mode, overwrite type and memory type; LogLength,
 * TriggingCondition and SettingsStored keep their default values until set. Every property is a
 * plain read/write pass-through to its field except OperatorType, which has no backing field, and
 * the virtual TriggingCondition, SettingsStored and OperatorType let subclasses replace the
 * storage.
 */
using GARDEZO.Core.Datalogger;

namespace App
{
    public class DataloggerConfig : IDataloggerConfig
    {
        private ushort _sampleRate;
        private byte _triggingPosition;
        private TriggerMode _mode;
        private OverWriteType _overWrite;
        private MemoryType _disk;
        /// <summary>
        /// Not set by the constructor, so it reads 0 until assigned.
        /// </summary>
        private byte _logLength;
        private TriggingCondition _triggingCondition;
        private SettingsStored _buffer;
        /// <summary>
        /// No range checks: any ushort sample rate and any byte trigger position are stored as
        /// given.
        /// </summary>
        public DataloggerConfig(ushort samplerate, byte triggingposition, TriggerMode mode, OverWriteType overwrite, MemoryType disk)
        {
            _sampleRate = samplerate;
            _triggingPosition = triggingposition;
            _mode = mode;
            _overWrite = overwrite;
            _disk = disk;
        }
        public ushort SampleRate
        {
            get
            {
                return _sampleRate;
            }
            set
            {
                _sampleRate = value;
            }
        }

        public byte TriggerPosition
        {
            get
            {
                return _triggingPosition;
            }
            set
            {
                _triggingPosition = value;
            }
        }

        public byte LogLength
        {
            get
            {
                return _logLength;
            }
            set
            {
                _logLength = value;
            }
        }

        public TriggerMode Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
            }
        }
        public virtual TriggingCondition TriggingCondition
        {
            get
            {
                return _triggingCondition;
            }
            set
            {
                _triggingCondition = value;
            }
        }
        public virtual SettingsStored SettingsStored
        {
            get
            {
                return _buffer;
            }
            set
            {
                _buffer = value;
            }
        }
        public OverWriteType OverWrite
        {
            get
            {
                return _overWrite;
            }
            set
            {
                _overWrite = value;
            }
        }

        /// <summary>
        /// Always null in this class; the setter discards the value, so a caller that sets it and
        /// reads it back still gets null unless a subclass overrides it.
        /// </summary>
        public virtual OperatorType? OperatorType
        {
            get
            {
                return null;
            }
            set
            {

            }
        }
        public MemoryType Disk
        {
            get
            {

                return _disk;
            }
            set
            {
                _disk = value;
            }
        }
    }
}
