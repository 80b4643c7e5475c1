/*
 * Contract for asking a CAN adapter which devices are active, returning them as integers; callers
 * pass a timeout and a logger.
 */
using System.Collections.Generic;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport.HMI.CAN;

namespace GARDEZO.Core.Communication.Discovery
{
    public interface ICanDeviceProvider
    {
        IList<int> GetActiveDevices(ICanAdapter port, int timeout, ILogger logger);
    }
}
