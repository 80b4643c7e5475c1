using System;

namespace GARDEZO.Core.Datalogger.Config
{
    /// <summary>
    /// Creates datalogger configurations.
    /// </summary>
    public interface IDataloggerConfigFactory
    {
        IDataloggerConfig CreateConfig(UInt16 sampleRate, byte triggerPosition, TriggerMode triggerMode, OverWriteType overWrite = OverWriteType.Yes, MemoryType memoryType = MemoryType.Flash, SettingsStored settingsStored = SettingsStored.Stored, byte logLength = 0);
    }
}
