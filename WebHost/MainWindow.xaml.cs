/*
 * Hosts a WPF main window, keeps a title setting, maps short keys to fixed web addresses, and
 * records a per-user browser emulation mode in the registry. That mode is keyed to the running
 * executable's file name, so it applies only to this process's embedded browser.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Microsoft.Win32;

namespace WebHost
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }

    public class WindowSettings
    {
        public string MainWindowTitle { get; set; }
    }

    internal static class BrowserEmulation
    {
        private const string ieKey =
            "SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION";

        /// <summary>
        /// Stores the mode as a value named after the executable's file name under the current
        /// user's FeatureControl key. It creates the key if it is missing, and otherwise writes
        /// only when the stored value differs.
        /// </summary>
        public static void SetEmulationMode(EmulationMode mode)
        {
            // FeatureControl settings are per-process
            var fileName = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);

            var ieRegKey = Registry.CurrentUser.OpenSubKey(ieKey, true);
            if (ieRegKey == null)
            {
                ieRegKey = Registry.CurrentUser.CreateSubKey(ieKey);

                if (ieRegKey != null)
                    ieRegKey.SetValue(fileName, (int)mode);
            }
            else
            {
                // Convert.ToInt32 returns 0 for a missing (null) value, so an absent entry counts
                // as a mismatch and gets written.
                if (Convert.ToInt32(ieRegKey.GetValue(fileName)) != (int)mode)
                    ieRegKey.SetValue(fileName, (int)mode);
            }
        }
    }

    internal enum EmulationMode
    {
        Ie10Emulation = 10000
    }

    internal static class NameMapper
    {
        /// <summary>
        /// Each known key yields one fixed address. An unknown key, and also null (which a string
        /// switch sends to default), returns null, so callers must check for it.
        /// </summary>
        public static string MapName(string socialKey)
        {
            switch (socialKey)
            {
                case "SF":
                    return "http://network.example";
                case "FC":
                    return "https://www.facebook.com/exampleproject";
                case "GP":
                    return "https://plus.google.com/000000000000000000000/posts";
                case "FR":
                    return "http://forum.example";
                case "GH":
                    return "https://github.com/exampleorg/";
                case "TW":
                    return "https://twitter.com/exampleproject";
                case "IC":
                    return "https://instagram.com/exampleproject";
                case "TL":
                    return "https://telegram.me/s/exampleproject";
                case "SC":
                    return "http://currency.example";
                case "MM":
                    return "http://maker.example";
                default:
                    return null;
            }
        }
    }
}
