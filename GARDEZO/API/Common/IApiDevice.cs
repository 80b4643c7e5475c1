namespace GARDEZO.API.Common
{
    /// <summary>
    /// A device as the API hands it out.
    /// </summary>
    public interface IApiDevice
    {
    }
}
