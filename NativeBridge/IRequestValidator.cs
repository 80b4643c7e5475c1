/*
 * Validator contract returning whether a string argument array is accepted.
 */
namespace NativeBridge
{
    public interface IRequestValidator
    {
        bool Validate(string[] args);
    }
}
