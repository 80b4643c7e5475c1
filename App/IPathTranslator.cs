/*
 * Contract that turns one id string into another string.
 */
namespace App
{
    public interface IPathTranslator
    {
        string Translate(string id);
    }
}
