/*
 * Abstract base for menu entries: derived types decide IsMenu, while MenuIndex and Parent can be
 * assigned from outside.
 */
namespace App
{
    using GARDEZO.Core.Common.Reference;
    using GARDEZO.Core.Drive.Data;
    using System.Runtime.CompilerServices;

    public abstract class MenuItemBase2 : IMenuItem2, IMenuElement, IDataElement, IVisibleItem
    {
        public abstract bool IsMenu { get; }

        protected MenuItemBase2()
        {
        }

        /// <summary>
        /// Private setters mean this class never gives these four properties values of its own.
        /// Because they are virtual, derived types can override their getters.
        /// </summary>
        public virtual IReference Reference { get; private set; }

        public virtual string MenuIndex { get; set; }

        public virtual bool IsVisible { get; private set; }

        public virtual string Text { get; private set; }

        public virtual string HelpText { get; private set; }

        public IMenuGroup Parent { get; set; }
    }
}
