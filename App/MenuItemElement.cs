/*
 * Presents one menu item as a fault element with exactly three children: its text, its formatted
 * value and its unit, keyed by the names Text, Value and Unit. Each child is created on first
 * access and cached, so later changes to the menu item are not seen through this wrapper. Integer
 * indexes 0, 1 and 2 map to those keys, and Name and Value read through the cached children.
 */
using System;
using GARDEZO.Core;
using GARDEZO.Core.Common.Fault;
using GARDEZO.Core.Drive.Data;

namespace App
{
    public class MenuItemElement : FaultElementBase
    {
        private const string NameProperty = "Text";
        private const string ValueProperty = "Value";
        private const string UnitProperty = "Unit";

        private readonly IMenuItem _wrappedMenuItem;

        private FaultElement _name;
        private FaultElement _value;
        private FaultElement _unit;
        public MenuItemElement(IMenuItem menuItem) : base(null, null)
        {
            _wrappedMenuItem = menuItem;
        }

        public override IFaultElement this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return this[NameProperty];
                    case 1:
                        return this[ValueProperty];
                    case 2:
                        return this[UnitProperty];
                    default:
                        // Index errors throw IndexOutOfRangeException, while unknown names in the
                        // string indexer throw ArgumentOutOfRangeException.
                        throw new IndexOutOfRangeException();
                }
            }
        }

        public override IFaultElement this[string name]
        {
            get
            {
                switch (name)
                {
                    case NameProperty:
                        return _name ??
                               (_name = new FaultElement(NameProperty, _wrappedMenuItem.Text));
                    case ValueProperty:
                        // The value is formatted once, at the first read of Value or index 1.
                        return _value ?? (_value =
                               new FaultElement(ValueProperty, _wrappedMenuItem.GetFormattedValue(MenuItemProperty.Value)));
                    case UnitProperty:
                        return _unit ??
                               (_unit = new FaultElement(UnitProperty, _wrappedMenuItem.Unit));
                }

                throw new ArgumentOutOfRangeException(string.Format(Texts.ExConfigVarNotFound, name));
            }
        }

        public override int Count
        {
            // Fixed at 3 to match the cases handled by both indexers.
            get { return 3; }
        }

        public override string Name
        {
            get
            {
                return this[NameProperty].Value;

            }
        }

        public override string Value
        {
            get
            {
                return this[ValueProperty].Value;
            }
        }

        /// <summary>
        /// Case-sensitive and matches exactly the keys the string indexer accepts, so Contains(x)
        /// returning true means this[x] will not reach its not-found exception.
        /// </summary>
        public override bool Contains(string name)
        {
            switch (name)
            {
                case NameProperty:
                case ValueProperty:
                case UnitProperty:
                    return true;
                default:
                    return false;
            }
        }
    }
}
