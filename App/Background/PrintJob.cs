/*
 * Holds the options, content and layout for a print job, plus a nested worker that turns a XAML
 * string into a FlowDocument. The worker lets the user pick a printer, sizes the document to that
 * printer's printable area and prints it through a PagePaginator. Print shows a WPF dialog, so it
 * must run on a thread that can host one.
 */
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace App.Background
{
    using System.Windows;

    public class PrintJob:PrintJobBase
    {
        private readonly PrintOptions options;
        private readonly DocumentContent content;
        private readonly PageLayout layout;

        public PrintJob(PrintOptions options, DocumentContent content, PageLayout layout)
        {
            this.options = options;
            this.content = content;
            this.layout = layout;
        }

        private sealed class PrintWorker
        {
            public string documentXaml;

            public void Print()
            {
                FlowDocument flowDocument = new FlowDocument
                                                {
                                                    FontSize = 10.0
                                                };

                if (!string.IsNullOrEmpty(documentXaml))
                {
                    // The parsed XAML root must be a Section or the cast throws; a null or empty
                    // string leaves the document without blocks but it is still printed.
                    flowDocument.Blocks.Add((Section)XamlReader.Parse(documentXaml));
                }

                var printDialog = new PrintDialog();
                // ShowDialog returns a nullable bool, so comparing with true treats both cancel
                // and null as no print.
                if(true == printDialog.ShowDialog())
                {
                    flowDocument.PageHeight = printDialog.PrintableAreaHeight;
                    flowDocument.PageWidth = printDialog.PrintableAreaWidth;
                    flowDocument.PagePadding = new Thickness(50);
                    flowDocument.ColumnGap = 0;
                    // Setting the column as wide as the printable area keeps the text in one
                    // column per page.
                    flowDocument.ColumnWidth = printDialog.PrintableAreaWidth;

                    var paginatorSource = new PagePaginator
                                              (
                                                  flowDocument
                                                  , new PagePaginator.PaginatorState
                                                        {
                                                          c1cfcc0b981aeb6f448a346bc7cad9423 = true
                                                        }
                                              );

                    printDialog.PrintDocument(paginatorSource, @"Patient Info");
                }
            }
        }
    }
}
