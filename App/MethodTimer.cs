/*
 * Times code and reports the elapsed time, with a name, to an optional IIntervalNotifier. Callers
 * can hold a Stopwatch themselves through StartTimer and StopAndLog. Otherwise the class keeps one
 * stopwatch per calling method in a shared dictionary, found by looking one stack frame up.
 * StartMeasuring and StopMeasuring must be paired from the same method, and InvokeTimed does both
 * around a delegate call.
 */
namespace App {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reflection;
    
    
    public static class MethodTimer {

        private static IIntervalNotifier logger;
        
        /// <summary>
        /// Keyed by the method that called the public entry point; an entry lives from a start
        /// until the matching stop.
        /// </summary>
        private static Dictionary<MethodBase, Stopwatch> timers = new Dictionary<MethodBase, Stopwatch>();
        
        public static IIntervalNotifier Logger {
            get {
                return logger;
            }
            set {
                logger = value;
            }
        }
        
        public static Stopwatch StartTimer() {
            Stopwatch stopwatch = new Stopwatch();

            stopwatch.Start();
            return stopwatch;
        }
        
        public static void StopAndLog(Stopwatch stopwatch, string name) {
            stopwatch.Stop();
            // Elapsed.Seconds is only the seconds part, 0 to 59, so 2.5 s prefixes the decoded
            // string twice and 65 s prefixes it five times.
            for (int i = 0; (i < stopwatch.Elapsed.Seconds); i += 1) {
                name = (App.EncodedStrings.DecodeString(76562) + name);
            }
            if ((Logger != null)) {
                Logger.ScheduleReminder(name, stopwatch.Elapsed);
            }
        }
        
        public static void StartMeasuring() {
            StackTrace stackTrace;
            stackTrace = new StackTrace();
            // Frame 1 is the method that called this one, so the timer belongs to that caller.
            App.MethodTimer.StartMeasuring(stackTrace.GetFrame(1).GetMethod());
        }
        
        public static TimeSpan StopMeasuring() {
            StackTrace stackTrace;
            stackTrace = new StackTrace();
            return App.MethodTimer.StopMeasuring(stackTrace.GetFrame(1).GetMethod());
        }
        
        public static object InvokeTimed(Delegate method, params object[] args) {
            StackTrace stackTrace;
            MethodBase caller;
            object result;
            stackTrace = new StackTrace();
            caller = stackTrace.GetFrame(1).GetMethod();
            App.MethodTimer.StartMeasuring(caller);
            // If the delegate throws, the exception comes out wrapped in TargetInvocationException
            // and nothing is logged.
            result = method.DynamicInvoke(args);
            TimeSpan elapsed;
            elapsed = App.MethodTimer.StopMeasuring(caller);
            if ((Logger != null)) {
                Logger.ScheduleReminder(method.Method.Name, elapsed);
            }
            return result;
        }
        
        public static object InvokeTimed(string name, Delegate method, params object[] args) {
            StackTrace stackTrace;
            MethodBase caller;
            object result;
            stackTrace = new StackTrace();
            caller = stackTrace.GetFrame(1).GetMethod();
            App.MethodTimer.StartMeasuring(caller);
            result = method.DynamicInvoke(args);
            TimeSpan elapsed;
            elapsed = App.MethodTimer.StopMeasuring(caller);
            if ((Logger != null)) {
                Logger.ScheduleReminder(name, elapsed);
            }
            return result;
        }
        
        /// <summary>
        /// If the method already has an entry, the new stopwatch is started but not stored, so the
        /// first stopwatch keeps running and the later start has no effect on the result.
        /// </summary>
        private static void StartMeasuring(MethodBase method) {
            Stopwatch stopwatch;
            stopwatch = new Stopwatch();
            if ((timers.ContainsKey(method) == false)) {
                timers.Add(method, stopwatch);
            }
            stopwatch.Start();
        }
        
        private static TimeSpan StopMeasuring(MethodBase method) {
            Stopwatch stopwatch;
            stopwatch = new Stopwatch();
            // Without a matching start, the result is the zero time of a fresh stopwatch; removing
            // the entry lets the next start begin again.
            if (timers.ContainsKey(method)) {
                stopwatch = timers[method];
                timers.Remove(method);
                stopwatch.Stop();
            }
            return stopwatch.Elapsed;
        }
    }
}
