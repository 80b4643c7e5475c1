using System;
using System.Threading;
using System.Windows.Forms;
using ServiceHandlers;

namespace App.Background
{
    /// <summary>
    /// Prints an HTML report through the system's print dialog, with a browser control that lays
    /// the page out. Answers false when the report cannot be shown or printed.
    /// </summary>
    public class HtmlReportPrinter : ICommissioningReportPrinter
    {
        // Kept between prints, so the print dialog still has its document after Print returns.
        private WebBrowser browser;

        public bool Print(CommissioningReport2 report)
        {
            try
            {
                return PrintOnWindowThread(report.Html);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool PrintOnWindowThread(string html)
        {
            var printed = false;
            // Like the dialogs, the browser runs on the window's thread, which has the message
            // loop it needs; Invoke blocks until printing is done.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                browser = browser ?? new WebBrowser { ScriptErrorsSuppressed = true };
                var loaded = false;
                WebBrowserDocumentCompletedEventHandler completed = (sender, e) => loaded = true;
                browser.DocumentCompleted += completed;
                browser.DocumentText = html;
                while (!loaded)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                browser.DocumentCompleted -= completed;
                browser.ShowPrintDialog();
                printed = true;
            });
            return printed;
        }
    }
}
