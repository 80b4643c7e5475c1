namespace WebHost
{
    /// <summary>
    /// What the host knows of its window: the address the web page is served from.
    /// </summary>
    public class HostWindow
    {
        public string Url { get; set; }
    }
}
