/*
 * ConnectBoot takes a loader file, a route, a loader path and address, a key and a reset command,
 * with an optional reset timeout. ExecuteAction returns an untyped object, and the hooks take a
 * name and a path. Read and Write address a memory area by uint address and length.
 */
namespace GARDEZO.Core.Transport.Mboot
{
    public interface IMbootFirmwareFlashService
    {
        void SetMaxBaudRate(uint baudRate);

        void Close();

        object ExecuteAction(string action, byte[] file, string path, string key);

        void ConnectBoot(byte[] loaderFile, string route, string loaderPath, string loaderAddress, string key,
            string resetCommand, uint? resetTimeout);

        void PreActionHook(string hookName, string path);

        void PostActionHook(string hookName, string path);

        void Read(byte memoryArea, uint address, uint length, out byte[] data);

        void Write(byte memoryArea, uint address, uint length, byte[] data);

        bool Sign(uint dataAddress, uint dataLength, uint macAddress);
    }
}
