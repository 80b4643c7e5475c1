/*
 * Holds a device id that is fixed when the object is built and returns it through
 * IBusDeviceSelector.
 */
using GARDEZO.Core.Communication.Media;

namespace App
{
    public class BusDeviceSelector : IBusDeviceSelector
    {
        private readonly int m_vid;

        public BusDeviceSelector(int deviceId)
        {
            m_vid = deviceId;
        }

        public int DeviceId
        {
            get { return m_vid; }
        }
    }
}
