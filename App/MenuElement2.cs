/*
 * Presents an IMenu as a fault element whose children are the menu's visible items, each wrapped
 * in a MenuItemElement. The child list is built on first use and kept, so items that change
 * visibility later are not reflected. The integer indexer caches one wrapper per index, while the
 * string indexer and Contains search the list by exact text and build a fresh wrapper on each
 * lookup.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core;
using GARDEZO.Core.Common.Fault;
using GARDEZO.Core.Drive.Data;

namespace App
{
    public class MenuElement2 : FaultElementBase
    {
        private readonly IMenu _wrappedMenu;
        private IList<IMenuItem> _items;
        private readonly Dictionary<int, IFaultElement> _faultElementsByIndex = new Dictionary<int, IFaultElement>();

        public MenuElement2(IMenu menu) : base(null, null)
        {
            _wrappedMenu = menu;
        }

        public override IFaultElement this[int index]
        {
            get
            {
                if (_faultElementsByIndex.ContainsKey(index))
                    return _faultElementsByIndex[index];
                // An index outside the child list throws from the list indexer before anything is
                // cached.
                _faultElementsByIndex[index] = new MenuItemElement(GetChildMenuItems()[index]);
                return _faultElementsByIndex[index];
            }
        }

        public override IFaultElement this[string name]
        {
            get
            {
                var element = GetByPropertyValue(name);
                if (element != null)
                    return new MenuItemElement(element);
                throw new ArgumentException(string.Format(Texts.ExConfigVarNotFound, name));

            }
        }

        public override int Count
        {
            get { return GetChildMenuItems().Count; }
        }

        public override string Name
        {
            get { return _wrappedMenu.Text; }
        }

        public override bool Contains(string name)
        {
            return GetByPropertyValue(name) != null;

        }


        private IMenuItem GetByPropertyValue(string name)
        {
            foreach (var item in GetChildMenuItems())
            {
                // string.Equals here is ordinal and case-sensitive, and an item with null Text
                // throws NullReferenceException.
                if (item.Text.Equals(name))
                    return item;
            }
            return null;
        }

        private IList<IMenuItem> GetChildMenuItems()
        {
            if (_items != null)
                return _items;

            _items = new List<IMenuItem>();
            foreach (var item in _wrappedMenu.Children)
            {
                // Children that are not IMenuItem or are hidden are skipped, so indexes count kept
                // items only; with children visible A, hidden B, visible C, index 1 is C.
                var menuItem = item as IMenuItem;
                if (menuItem != null && menuItem.IsVisible)
                {
                    _items.Add(menuItem);
                }
            }
            return _items;
        }
    }
}
