using System.Linq;
using App;
using App.SafetyConfig;
using Safe.Core;
using Safe.Core.Monitoring;
using Safety.Configuration;
using Xunit;
using ChannelState = App.SafetyConfig.ChannelState;

namespace Tests
{
    public class ActivityLogTests
    {
        // A 32-byte activity-log record of the safety board: status bytes from offset 10, the
        // Internet checksum in the last word.
        private static ActivityLogEntry Record(int stoReached, int ackDin, int din1)
        {
            var data = new byte[32];
            data[16] = (byte)stoReached;
            data[18] = (byte)din1;
            data[19] = (byte)ackDin;
            ushort checksum = Checksum2.ComputeChecksum(data);
            data[30] = (byte)(checksum >> 8);
            data[31] = (byte)checksum;
            return new ActivityLogEntry(data);
        }

        [Fact]
        public void RecordsBecomeLogEntriesAndARequestCountsOnlyWhereItFirstAppears()
        {
            ActivityLogConverter.ResetLatches();

            LogEntry first = ActivityLogConverter.CreateActivityLogRecord(Record(1, 1, 0));
            LogEntry second = ActivityLogConverter.CreateActivityLogRecord(Record(0, 1, 1));

            Assert.Contains(first.SafetyFunctions, e => e.Id == SafetyFunctionId.Sto && e.Status == SafetyFunctionStatus.Reached);
            Assert.Contains(first.SafetyFunctions, e => e.Id == SafetyFunctionId.Din
                && e.Status == SafetyFunctionStatus.RequestedDin && e.ExtraInfo == ExtraSafetyFunctionStatusInfo.RequestAck);
            Assert.Empty(second.SafetyFunctions);
            // A set input bit reads as Off, a clear one as On.
            Assert.Equal(ChannelState.Status_High, first.IoParameters.Single(p => p.Port == PortKind.DIN1).Status);
            Assert.Equal(ChannelState.Status_Low, second.IoParameters.Single(p => p.Port == PortKind.DIN1).Status);
            Assert.Equal(6, second.IoParameters.Count);
        }
    }
}
