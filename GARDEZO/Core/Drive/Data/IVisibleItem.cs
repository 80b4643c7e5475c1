/*
 * Display side of an item: a visibility flag, label text and help text.
 */
namespace GARDEZO.Core.Drive.Data
{
    public interface IVisibleItem
    {
        bool IsVisible { get; }
        string Text { get; }
        string HelpText { get; }
    }
}
