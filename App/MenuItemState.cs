/*
 * Holds the display and layout state of one menu item, tied to the package manifest given at
 * construction; every field starts empty, zero or false, so the item is hidden and disabled until
 * a caller sets it.
 */
using GARDEZO.Core.Drive.Data;

namespace App
{
    public class MenuItemState
    {
        private PackageManifest parent;
        public int Position;
        public string Caption;
        public string Tooltip;
        public string Icon;
        public string Path;
        public bool IsVisible;
        public bool IsEnabled;
        public int Level;
        public string Key;
        public string Group;
        public bool IsChecked;

        public MenuItemState(PackageManifest manifest)
        {
            Parent = manifest;
            Position = 0;
            Caption = string.Empty;
            Tooltip = string.Empty;
            Icon = string.Empty;
            Path = string.Empty;
            IsVisible = false;
            IsEnabled = false;
            Level = 0;
            Key = string.Empty;
            Group = string.Empty;
            IsChecked = false;
        }
        /// <summary>
        /// Plain get and set over the private field; the constructor assigns through this property
        /// without a check, so Parent is null if null is passed in.
        /// </summary>
        public PackageManifest Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }
    }
}
