/*
 * Settable holder for a menu entry's fields. GetRootMenu fills one to describe the single root
 * menu.
 */
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Drive.Data;

namespace App
{
  public class MenuElement3 : IMenuElement, IDataElement, IVisibleItem
  {
    public IReference Reference { get; set; }
    public bool IsMenu { get; set; }
    public string MenuIndex { get; set; }
    public bool IsVisible { get; set; }
    public string Text { get; set; }
    public string HelpText { get; set; }
  }
}
