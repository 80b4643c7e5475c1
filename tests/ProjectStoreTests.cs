using System;
using System.IO;
using App.Background;
using Archive;
using Safe.Adapter.Storage;
using WebHost;
using Xunit;

namespace Tests
{
    public class ProjectStoreTests
    {
        private static readonly FileLogger Log = new FileLogger(Path.Combine(Path.GetTempPath(), "safe-tests.log"));

        private static ZipArchiveFactory Archives() => new ZipArchiveFactory(new FileStreamProvider(), new ArchiveSettings());

        private static DriveInfoStore Store() =>
            new DriveInfoStore(new StorageRepository(new FileStreamProvider(), Archives(), Log), Log);

        [Fact]
        public void DriveInfoAndContainerEntriesComeBackFromANewFile()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".safe");
            var container = new byte[] { 1, 2, 3, 250 };
            var driveInfo = new byte[] { 9, 8, 7 };

            Assert.True(Store().SaveDriveInfo(path, container, driveInfo));
            var read = Store().GetDriveInfo(path);

            Assert.Equal(container, read.DriveData);
            Assert.Equal(driveInfo, read.DriveIndex);
            File.Delete(path);
        }

        [Fact]
        public void MissingFileIsReported()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".safe");
            Assert.Throws<FileNotFoundException>(() => Store().GetDriveInfo(path));
            Assert.Throws<ArgumentNullException>(() => Archives().Open((string)null));
        }

        [Fact]
        public void EntryThatIsNotThereIsNull()
        {
            var archive = Archives().Open(Archives().Save(Archives().CreateArchive()));
            Assert.True(archive.Add("a.bin", new byte[] { 1 }));
            Assert.False(archive.Add("b.bin", null));

            Assert.Null(archive.GetEntry("b.bin"));
            Assert.Throws<ArgumentException>(() => archive.GetEntry(""));
        }
    }
}
