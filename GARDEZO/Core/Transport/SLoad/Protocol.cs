/*
 * Declares serial loading codes and two protocol styles. ISLoadSyncProtocol sends, syncs and reads
 * single reply bytes as nullable values. ISLoadAsyncProtocol transmits messages and raises
 * DataReceived with the sender and the message bytes.
 */
using GARDEZO.Core.Platform.Threading.Tasks;


namespace GARDEZO.Core.Transport.SLoad
{
    /// <summary>
    /// Start is 1 &lt;&lt; 13 = 8192, and StartLoader shares that value. Each later name adds 1, up
    /// to EndSystem = 8205, and End aliases EndSystem.
    /// </summary>
    public enum Block
    {
        Start = 1 << 13,
        StartLoader = Block.Start,
        EndLoader,
        StartFirmware,
        EndFirmware,
        StartApplication,
        EndApplication,
        StartOption,
        EndOption,
        StartText,
        EndText,
        DescriptionData,
        DescriptionDataEnd,
        StartSystem,
        EndSystem,
        End = Block.EndSystem
    }

    public enum State
    {
        Started = 1,
        OpeningComPort,
        LoadingLoader,
        StartPoolErase,
        StartBaudrate,
        LoadingFirmware,
        Ready,
        Waiting,
        TargetSync,
        LoaderReady
    }

    public enum Reset
    {
        Ok = 1,
        TargetInRunState,
        Fail
    }

    /// <summary>
    /// The codes run from 1000 (LoadingFirmware) to 1014 (MultitargetUnknown), so none equals a
    /// State value (1 to 10) or a Reset value (1 to 3).
    /// </summary>
    public enum Error
    {
        LoadingFirmware = 1000,
        LoadingLoader,
        OpeningComPort,
        TargetResetFail,
        TargetSyncFail,
        InvalidFilename,
        TargetTimeout,
        PoolEraseFail,
        BaudrateFail,
        TargetInRunState,
        TargetFlashWrite,
        LoadingAborted,
        TargetFlashDelay, // ACK delay
        MultitargetDetect,
        MultitargetUnknown
    }

    public enum Pool
    {
        Code = 1,
        Application,
        IasApplication,
        System,
        Option
    }

    /// <summary>
    /// The values are character codes, from Ack '0' = 48 through EndDelay = 54; AckWithDelay = '5'
    /// matches the running count.
    /// </summary>
    public enum ReturnCode
    {
        Ack = '0',
        Nack,
        End,
        LoaderStart,
        NackFlash,
        AckWithDelay = '5',
        EndDelay
    }

    /// <summary>
    /// Ok is 0, and the failures run from Nack = 201 to DelayError = 205.
    /// </summary>
    public enum TargetReturn
    {
        Ok,
        Nack = 201,
        End,
        NackFlash,
        UnknownError,
        DelayError
    };

    public delegate void DataReceived(ISLoadAsyncProtocol sender, byte[] message);

    public interface ISLoadSyncProtocol
    {
        bool ChangeBaudRate(int baudRate);

        bool Sync(int timeout = 8000);

        void Send(byte[] message);

        byte? SendAndReceive(byte[] message, int timeout = 0);

        byte? Read(int timeout = 0);
    }

    public interface ISLoadAsyncProtocol : System.IDisposable
    {
        event DataReceived DataReceived;

        void Transmit(byte[] message);
    }
}
