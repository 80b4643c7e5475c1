namespace App.Background
{
    public interface IInvalidFileNameCharsProvider
    {
        char[] GetInvalidFileNameChars();
    }
}
