/*
 * A menu element that also holds its child elements.
 */
using System.Collections.Generic;

namespace GARDEZO.Core.Drive.Data
{
    public interface IMenu : IMenuElement
    {
        IList<IMenuElement> Children { get; }
    }
}
