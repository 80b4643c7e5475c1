namespace App.Background
{
    public abstract class TextProviderBase
    {
    }
}
