namespace Safety.Configuration
{
    /// <summary>
    /// A container whose seal flag the drive controller checks before it sends the container.
    /// </summary>
    public interface IContainerHolder
    {
        bool IsSealed { get; }
    }

    /// <summary>
    /// A view over one drive container. It is a Container2, so the handlers and the catalog read
    /// and write the drive's container under the names they know it by.
    /// </summary>
    public abstract class ConfigurationViewBase : App.Configuration.Container2, IContainerHolder
    {
        public abstract bool IsSealed { get; }

        /// <summary>The container as the bytes the drive holds.</summary>
        public abstract byte[] GetContainerBytes();
    }

    /// <summary>
    /// Builds containers for the real drives.
    /// </summary>
    public interface IContainerFactory
    {
    }
}
