namespace App.Configuration
{
    /// <summary>
    /// A configuration container of the simulated drives; DefaultSafetyConfig is the one in use.
    /// </summary>
    public abstract class Container2 : ServiceHandlers.DriveEntry
    {
        public abstract bool MetaDataSealed { get; set; }
    }

    /// <summary>
    /// Base of the factories that build Container2 instances.
    /// </summary>
    public abstract class ContainerFactoryBase
    {
    }
}
