/*
 * Holds process-wide settings in static fields, each read and written through a paired getter and
 * setter or, for the active flag, a property. Only the label text is accessed inside a Monitor
 * lock; the ratios, counter and flags are plain field reads and writes.
 */
using System;

namespace App
{
    public static class AppSettings
    {
        private static int counterValue;
        private static String labelText = String.Empty;
        private static double primaryRatio = 0;
        private static double secondaryRatio = 0;
        /// <summary>
        /// Defaults: flagOff starts false, flagOn and active start true, and both ratios start at
        /// zero until a setter runs.
        /// </summary>
        private static bool flagOff = false;
        private static bool flagOn = true;
        private static bool active = true;

        public static void SetLabelText(String value)
        {
            // The string held before assignment is captured in a local so that Exit releases the
            // same object Enter locked, even though labelText is replaced inside the try.
            String lockTarget = labelText;
            System.Threading.Monitor.Enter(lockTarget);
            try
            {
                labelText = value;
            }
            finally
            {
                System.Threading.Monitor.Exit(lockTarget);
            }
        }

        public static String GetLabelText()
        {
            // Locks the current label instance and returns it; the finally block runs Exit after
            // the return value is read.
            String lockTarget = labelText;
            System.Threading.Monitor.Enter(lockTarget);
            try
            {
                return labelText;
            }
            finally
            {
                System.Threading.Monitor.Exit(lockTarget);
            }
        }

        public static void SetPrimaryRatio(double value)
        {
            primaryRatio = value;
        }

        public static double GetPrimaryRatio()
        {
            return primaryRatio;
        }

        public static void SetSecondaryRatio(double value)
        {
            secondaryRatio = value;
        }

        public static double GetSecondaryRatio()
        {
            return secondaryRatio;
        }

        public static void SetCounterValue(int value)
        {
            counterValue = value;
        }

        public static int GetCounterValue()
        {
            return counterValue;
        }

        public static void SetFlagOn(bool value)
        {
            flagOn = value;
        }

        public static bool GetFlagOn()
        {
            return flagOn;
        }

        public static void SetFlagOff(bool value)
        {
            flagOff = value;
        }

        public static bool GetFlagOff()
        {
            return flagOff;
        }

        public static bool Active
        {
            get { return active; }
            set { active = value; }
        }
    }
}
