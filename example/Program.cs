using System;
using System.Threading;
using WebHost;

namespace Example
{
    /// <summary>
    /// Does what the web page does: submits each stdin line "action TAB headerJson TAB payloadJson"
    /// to the program's scripting object and prints each answer as "transaction status payload".
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (var root = new CompositionRoot(args))
            {
                var answered = new AutoResetEvent(false);
                root.RequestDispatcher.RegisterCallbackHandler((header, status, response) =>
                {
                    Console.WriteLine("{0}\t{1}\t{2}", header == null ? "(no header)" : header.Transaction,
                        (int)status, root.RequestDispatcher.ToJson(response));
                    answered.Set();
                });
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0) continue;
                    var parts = line.Split('\t');
                    root.RequestDispatcher.SubmitWork(parts[0], parts.Length > 1 ? parts[1] : "{}",
                        parts.Length > 2 ? parts[2] : "{}");
                    if (!answered.WaitOne(TimeSpan.FromSeconds(30)))
                    {
                        Console.WriteLine("{0}\t(no answer)", parts[0]);
                    }
                }
            }
        }
    }
}
