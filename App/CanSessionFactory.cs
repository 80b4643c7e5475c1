using GARDEZO.Core.Common.Logger;

namespace App
{
    /**
     * 通道工厂
     */
    internal class CanSessionFactory : IChannelOpener
    {
        public CanSessionFactory() { }

        /**
         * 新建个CAN通道,每次都是全新的通道
         */
        public IPassThruChannel OpenChannel(ILogger m_logger)
        {
           // Creates a new driver on every call, so sessions never share a channel.
           return new MonBusDriver(m_logger);
        }

    }
}
