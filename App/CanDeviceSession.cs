using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.CAN;
using System;
using System.Collections.Generic;
using System.Threading;

namespace App
{
    /// <summary>
    /// Session over one pass-through channel; all frame traffic is serialized through
    /// m_PROTOCOL_LOCK, and Dispose closes and disposes the channel, so a session cannot be
    /// reopened.
    /// </summary>
    internal class CanDeviceSession : IDisposable
    {
        private ICanAdapter m_adapter = null;
        private uint m_stationID = 0;
        /// <summary>
        /// Returns the station number last accepted by ApplyBitRate, not a bus speed; it stays 0
        /// until a station number is set.
        /// </summary>
        internal uint BitRate { get {
                return m_stationID;
            } }
        private readonly ILogger m_logger = null;
        private readonly IPassThruChannel m_iPCCanManger = null;
        /// <summary>
        /// Order matters: FindNodes selects these values in the sequence 0, 2, 1, 3 and appends
        /// devices in that order.
        /// </summary>
        private readonly List<int> m_baudList = new List<int> { NodeId0, NodeId2, NodeId1, NodeId3 };
        private readonly object m_PROTOCOL_LOCK = new object();

        private ProtocolState m_ProtocolState = ProtocolState.Disconnected;

        internal CanDeviceSession(ILogger logger, IPassThruChannel iPCCanManger)
        {
            m_logger = logger;
            m_iPCCanManger = iPCCanManger;
        }

        internal static int NodeId0 = 0;
        internal static int NodeId1 = 1;
        internal static int NodeId2 = 2;
        internal static int NodeId3 = 3;
        internal static int MaxRetries = 5;

        internal bool Connect()
        {
            return m_iPCCanManger.IsOpen();
        }

        /// <summary>
        /// Returns true or throws; it never returns false. On failure the channel is disposed
        /// before the exception is raised.
        /// </summary>
        internal bool Connect(uint module_Id, ICanAdapter canAdapter)
        {
            m_adapter = canAdapter;
            bool ret = m_iPCCanManger.IsOpen();
            if (setBaudrate(module_Id))
            {
                m_ProtocolState = ProtocolState.Connected;
                return true;
            }
            m_logger.ErrorWithFormat(EncodedStrings.DecodeString(33783));
            Dispose();
            throw new Exception(EncodedStrings.DecodeString(33846));
        }
        internal bool ApplyBitRate(uint module_id)
        {
            // The one-second waits before and after setting the station number make every call
            // take at least two seconds.
            System.Threading.Thread.Sleep(1000);
            int re = m_iPCCanManger.SetBaudRate(m_adapter.Handle, module_id);
            m_logger.DebugWithFormat("设备{0} : 设置站号->{1},结果-> {2}", m_adapter.Name, module_id,re);
            if (re != 0)
            {
                m_logger.ErrorWithFormat("设置站号失败");
                return false;
            }
            // Updated only when the driver returns 0, so a failed call keeps the previous station
            // number.
            m_stationID = module_id;
            System.Threading.Thread.Sleep(1000);
            return true;
        }

        bool select_baudrate(int baudrate)
        {
          long   re = m_iPCCanManger.SelectChannel(baudrate);
            // Logs the numeric result first and the selected value second.
            m_logger.DebugWithFormat("网络波特率=>{0}, {1}", re.ToString(EncodedStrings.DecodeString(34232)), baudrate);
            if (re == 0)
            {
                m_logger.DebugWithFormat("选择波特率->配置成功-> {0}", baudrate);
                return true;
            }
            m_logger.WarningWithFormat("配置波特率->配置失败-> {0}", baudrate);
            return false;

        }

        long broadcast_query()
        {
            long re = m_iPCCanManger.GetStatus();//广播询问
            m_logger.DebugWithFormat("广播询问 state={0}", re);
            return re;
        }

        /*
       * 
       *  查找设备
       */
        public List<CanAdapter> FindNodes()
        {
            // Tries every value in m_baudList and gathers the replies into one list; any status or
            // read failure returns the devices found so far.
            List<CanAdapter> list = new List<CanAdapter>();
            foreach (int item in m_baudList)
            {
                if (select_baudrate(item))
                {
                    if (broadcast_query() != 0)
                    {
                        m_logger.ErrorWithFormat("没有连接canbus");
                        return list;
                    }
                    const int CAN_MAX_LEN = 10;
                    // At most ten reply frames are read per selected speed; further replies are
                    // not collected.
                    PacketHeader2[] infos=new PacketHeader2[CAN_MAX_LEN];
                    int len = 0;
                    long re = m_iPCCanManger.ReadBuffers(ref infos,infos.Length,ref len);
                    m_logger.DebugWithFormat("查找设备{0}",re);
                    if (re != 0)
                    {
                        m_logger.ErrorWithFormat("没有连接canbus");
                        return list;
                    }
                    for (int i = 0; i < len; i++)
                    {
                        // Each device keeps the list value it answered on, so later selection uses
                        // the speed it was found at.
                        list.Add(new CanAdapter(EndianBitConverter.ReadCString(infos[i].Payload, 0, 0),infos[i].Checksum,infos[i].Length, item));
                    }
                }
            }
            return list;
        }
        /*
         * 广播
         */
        public IList<int> ReadNodeIds(ICanAdapter canAdapter,
                                                 int searchTimeOut,
                                                ILogger logger)
        {
            // Registers the adapter, opens the channel, sets station 50, waits searchTimeOut
            // milliseconds, then reads up to 256 frames; the Left field of each frame is taken as
            // a station number.
            IList<int> ret = new List<int>();

            int cmd_Id = canAdapter.DriverId;
            select_baudrate(cmd_Id);

            string user_id = CanBoardConfig.BuildBoardInfoFile(canAdapter, cmd_Id.ToString(), 50u);
            string traffic_type_id = CanBoardConfig.BuildHandleFile(canAdapter, cmd_Id.ToString());
            m_iPCCanManger.SetParameter(user_id, canAdapter.Name, canAdapter.Handle);
            m_iPCCanManger.GetParameter(traffic_type_id, "广播命令");
            m_iPCCanManger.Open();

            int re = m_iPCCanManger.SetBaudRate(canAdapter.Handle, 50u);

            // searchTimeOut is in milliseconds and blocks the calling thread for that long.
            System.Threading.Thread.Sleep(searchTimeOut);
            ScreenRect[] msg;
            int len = 0;
            m_iPCCanManger.ReadMessages(out msg, 256, ref len);
            for (int i = 0; i < len; i++)//len 为收到数据帧的个数
            {
                //通过广播获取模块站号
               ret.Add(msg[i].Left);
            }
            return ret;
        }

        /// <summary>
        /// Order is fixed: select speed, check the bus status, find devices, register, add the
        /// command set, open, then set the station number; each step needs the previous one to have
        /// succeeded.
        /// </summary>
        bool setBaudrate(uint module_id)
        {
            if (m_adapter == null)
            {
                m_logger.ErrorWithFormat("设备不存在");
                return false;
            }
            if (!select_baudrate(m_adapter.DriverId))
            {
                return false;
            }
            long netBaud = broadcast_query();
            if (netBaud != 0)
            {
                m_logger.ErrorWithFormat("没有连接canbus");
                return false;
            }
            //找一个设备
            List<CanAdapter> devices = FindNodes();
            if (devices.Count == 0)
            {
                return false;
            }
            // The first device found replaces the adapter passed to Connect, and the later
            // registration uses its name and handle.
            m_adapter = devices[0];
            if (!select_baudrate(m_adapter.DriverId))
            {
                return false;
            }

            if(!RegisterNode(CanBoardConfig.BuildBoardInfoFile(m_adapter, m_adapter.DriverId.ToString(), 50u), m_adapter.Name))
            {
                return false;
            }
            if (!SetKey(CanBoardConfig.BuildHandleFile(m_adapter,m_adapter.DriverId.ToString())))
            {
                return false;
            }
            long re = m_iPCCanManger.Open();
            m_logger.DebugWithFormat("清空 指令集={0}", re);

            if(!ApplyBitRate(module_id))
            {//设置站号
                return false;
            }
            // netBaud was already checked to be 0 above, so reaching this line always returns
            // true.
            if (netBaud==0)
            {
                m_ProtocolState = ProtocolState.Connected;
                return true;
            }
            return false;
        }

        internal bool SetKey(string traffic_type_id)
        {
           long add_traffic_type_state = m_iPCCanManger.GetParameter(traffic_type_id, "广播命令");
            m_logger.DebugWithFormat("增加 指令集={0}", add_traffic_type_state);
            if (add_traffic_type_state != 0)
            {
                m_logger.ErrorWithFormat("增加 指令集 失败！");
                return false;
            }
            return true;
        }

        internal bool RegisterNode(string user_id,string m_adapter_name)
        {
            long add_state = m_iPCCanManger.SetParameter(user_id, m_adapter_name, m_adapter.Handle);
            m_logger.DebugWithFormat("增加 用户 state={0}", add_state);
            if (add_state != 0)
            {
                m_logger.ErrorWithFormat("增加 用户 失败！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Order: reset, close, query version, then dispose the channel; State reads Disconnected
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            m_logger.DebugWithFormat("退出->关闭设备");
            m_iPCCanManger.ResetChannel();
            int re=m_iPCCanManger.Close();
            m_iPCCanManger.GetVersion();
            m_iPCCanManger.Dispose();
            m_ProtocolState = ProtocolState.Disconnected;

        }

        internal ProtocolState State { get {
                return m_ProtocolState;
            } }

        /// <summary>
        /// Result 1 throws; any other non-zero result, a driver error, throws as well. Only result
        /// 0 is returned as a message.
        /// </summary>
        IDeviceProtocolMessage receiveException(int commandId, long result, byte deviceAddr, uint length, byte[] data, string message)
        {
            if (result == 1)
            {
                m_logger.ErrorWithFormat("{0}，设备地址{1}，请求{2}", result.ToString(EncodedStrings.DecodeString(35252)), commandId, message);
                throw new Exception(String.Format("关键信息不能为空:{0}", message));
            }

            if (result != 0)
            {
                m_logger.ErrorWithFormat("{0}，设备地址{1}，请求{2}", result.ToString(EncodedStrings.DecodeString(35252)), commandId, message);
                throw new Exception("不能连接到设备");
            }

            // With length 0 the reply is empty; a length over data.Length makes Array.Copy throw.
            if (length > 0)
            {
                byte[] dataRecv = new byte[Convert.ToInt32(length)];
                Array.Copy(data, dataRecv, length);
                return new DeviceMessage(dataRecv, deviceAddr);
            }
            else
            {
                return new DeviceMessage(new byte[0], deviceAddr);
            }
        }

        internal void ExchangeMessage(int commandId, uint timeout, IDeviceProtocolMessage protocalMessage, out IDeviceProtocolMessage receiveProtocolMessage)
        {

            // The driver call and the reply decoding both run inside the lock, unlike
            // ExchangeMessageLocked, which decodes outside it.
            lock (m_PROTOCOL_LOCK)
            {
                // Replies are capped at 1024 bytes; len goes in as that capacity and comes back as
                // the received length.
                byte[] data = new byte[1024];
                uint len = Convert.ToUInt32(data.Length);
                long result = m_iPCCanManger.ReceiveFrame(commandId, protocalMessage.Object, protocalMessage.Data, Convert.ToUInt32(protocalMessage.Data.Length), data, len, ref len, timeout);
                receiveProtocolMessage = receiveException(commandId, result, protocalMessage.Object, len, data, "ModuleId");
            }
        }

        internal void ExchangeMessageLocked(int commandId, uint timeout, IDeviceProtocolMessage protocalMessage, out IDeviceProtocolMessage receiveProtocolMessage, String message = null)
        {
            byte[] data = new byte[1024];
            uint len = Convert.ToUInt32(data.Length);
            long result;
            lock (m_PROTOCOL_LOCK)
            {
                result = m_iPCCanManger.SendFrame(commandId, protocalMessage.Object, protocalMessage.Data, Convert.ToUInt32(protocalMessage.Data.Length), data, len, ref len, timeout);
            }
            receiveProtocolMessage = receiveException(commandId, result, protocalMessage.Object, len, data, "SendAndReceiveLogic");
        }

        internal void SendMessage(int commandId, uint timeout, IDeviceProtocolMessage protocalMessage, String message = null)
        {
            long result;
            lock (m_PROTOCOL_LOCK)
            {
                result = m_iPCCanManger.WriteBlock(commandId, 0, protocalMessage.Object, protocalMessage.Data, Convert.ToUInt32(protocalMessage.Data.Length));
            }
            // Only the result is logged; commandId has no placeholder in the format.
            m_logger.DebugWithFormat("Can_gov 发送命令{0}", result, commandId);
            // Any non-zero result, a driver error, throws.
            if (result != 0)
            {
                m_logger.ErrorWithFormat("{0}，设备地址{1}", result.ToString(EncodedStrings.DecodeString(35252)), commandId);
                throw new Exception(String.Format("添加协议失败"));
            }
        }



    }//end class
}
