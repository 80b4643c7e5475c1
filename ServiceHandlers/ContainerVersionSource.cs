using System;
using App.Configuration;

namespace ServiceHandlers
{
    /// <summary>
    /// Makes containers of the version this program writes: from a file's bytes, or from the
    /// container at hand, which is kept when there is one.
    /// </summary>
    public class ContainerVersionSource
    {
        private readonly ContainerFactory _factory;

        public ContainerVersionSource(ContainerFactory factory)
        {
            _factory = factory;
        }

        public Version DefaultContainerVersion
        {
            get { return _factory.DefaultContainerVersion; }
        }

        public DriveEntry CreateContainer(byte[] data)
        {
            return _factory.Create(data);
        }

        /// <param name="sealedContainer">Whether a new container is created sealed.</param>
        public DriveEntry CreateContainer(DriveEntry container, bool sealedContainer)
        {
            return _factory.EnsureContainer((Container2)container, sealedContainer);
        }

        public DriveEntry Convert(DriveEntry container, bool sealedContainer)
        {
            return CreateContainer(container, sealedContainer);
        }
    }
}
