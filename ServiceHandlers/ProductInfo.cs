using System.Reflection;

namespace ServiceHandlers
{
    /// <summary>
    /// The product's name, version and copyright, from the program's own assembly attributes.
    /// </summary>
    public class ProductInfo : IProductInfo
    {
        private readonly Assembly _assembly = typeof(ProductInfo).Assembly;

        public string ProductName
        {
            get { return _assembly.GetCustomAttribute<AssemblyProductAttribute>().Product; }
        }

        public string Version
        {
            get { return _assembly.GetName().Version.ToString(); }
        }

        public string Copyright
        {
            get { return _assembly.GetCustomAttribute<AssemblyCopyrightAttribute>().Copyright; }
        }
    }
}
