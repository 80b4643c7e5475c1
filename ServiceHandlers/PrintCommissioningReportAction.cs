/*
 * Serves the "printCommissioningReport" action by decoding the request's Base64 report as UTF-8
 * HTML and passing it to the injected printer. Success is reported only when the decoded HTML is
 * non-empty and Print returns true. Every other outcome sends status 500 with
 * ERROR.PRINTING_FAILED.
 */
namespace ServiceHandlers
{
	using System;
	using System.Net;
	using NativeBridge;
	using System.Text;
	using Safe.Adapter.ServiceInteraction.Payload;
	using Safe.Adapter.ServiceInteraction.Payload.CommissioningReport;
	using Safe.Adapter.ServiceInteraction.Payload.Error;

	public class PrintCommissioningReportAction : ActionHandlerBase<PrintCommissioningReportRequest, PrintCommissioningReportResponse>
	{
		private readonly ICommissioningReportPrinter PrinterService;
		private readonly ILogger Logger;

		public PrintCommissioningReportAction(ICommissioningReportPrinter printerService, ILogger logger)
			: base("printCommissioningReport", true, null)
		{
			this.PrinterService = printerService;
			this.Logger = logger;
		}

		protected override void Execute(PrintCommissioningReportRequest request, ResponseCallback<PrintCommissioningReportResponse, ErrorMessages> callback)
		{
			this.Logger.Trace("Executing action {0}", this);
			
			var report = new CommissioningReport2();
			// For example, "aGk=" decodes to the bytes of "hi", giving HTML of length 2. Input
			// that is not valid Base64 makes FromBase64String throw, and this method does not
			// catch that.
			byte[] data = Convert.FromBase64String(request.Report.HtmlBase64);
			string htmlReport = Encoding.UTF8.GetString(data, 0, data.Length);
			report.Html = htmlReport;

			// An empty HtmlBase64 decodes to an empty string, skips printing and falls through to
			// the failure callback.
			if (report.Html.Length > 0)
            {
                if (PrinterService.Print(report))
                {
					callback(HttpStatusCode.OK, new PrintCommissioningReportResponse(), null);
					return;
                }
            }


			callback(HttpStatusCode.InternalServerError, new PrintCommissioningReportResponse(), ErrorFactory.CreateErrorMessages("ERROR.PRINTING_FAILED", new string[0]));
		}
	}
}
