/*
 * Contract for an endpoint that has a URI string and can test whether another endpoint is the
 * same.
 */
namespace App
{
    public interface IConnectionEndpoint
    {
        string ConnUri { get; }
        bool IsSameEndpoint(IConnectionEndpoint other);
    }
}
