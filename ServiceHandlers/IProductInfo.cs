namespace ServiceHandlers
{
    public interface IProductInfo
    {
        string ProductName { get; }

        string Version { get; }

        string Copyright { get; }
    }
}
