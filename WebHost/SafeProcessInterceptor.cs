/*
 * Runs a small local HTTP server that passes each request to a caller-supplied callback and
 * streams the returned body back. StartOnAvailablePort must succeed before StartListening, because
 * both the listen loop and Dispose use the listener it leaves behind. One pool thread accepts
 * connections, and each request is then handled on its own pool thread.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using NativeBridge;

namespace WebHost
{
    public class LocalHttpServer : IDisposable
    {
        private HttpListener _httpListener;
        private readonly Func<HttpListenerRequest, HttpResponseData> _requestCallback;
        private readonly ILogger _logger;

        /// <summary>
        /// The callback is required. The logger is stored as given, and the port, listen and
        /// request paths call it.
        /// </summary>
        public LocalHttpServer(Func<HttpListenerRequest, HttpResponseData> requestCallback, ILogger logger)
        {
            if (requestCallback == null)
                throw new ArgumentException(nameof(requestCallback));

            _requestCallback = requestCallback;
            _logger = logger;
        }

        /// <summary>
        /// Tries ports from agendaFirstPort to agendaFirstPort + agendaRange - 1, creating a fresh
        /// listener each time. With 8000 and 100 it tries 8000 through 8099. It returns the first
        /// prefix that starts, or null after logging every failure.
        /// </summary>
        public string StartOnAvailablePort(string address, int agendaFirstPort, int agendaRange = 100)
        {
            for (var p = agendaFirstPort; p < agendaFirstPort + agendaRange; p++)
            {
                var complateuUrl = $"http://{address}:{p}/safe/";
                _httpListener = new HttpListener();
                _httpListener.Prefixes.Clear();
                _httpListener.Prefixes.Add(complateuUrl);
                try
                {
                    _httpListener.Start();

                    return complateuUrl;
                }
                catch (Exception ex)
                {
                    _logger.LogError("[{0}] {1}", complateuUrl, ex);
                }
            }
            return null;
        }

        public void StartListening()
        {
            var unused = ThreadPool.QueueUserWorkItem(ListenWork);
        }

        /// <summary>
        /// GetContext blocks until a request arrives, and each context goes to another pool thread
        /// so a slow callback does not stall accepting. Stopping the listener makes GetContext
        /// throw, which is logged and ends the loop.
        /// </summary>
        private void ListenWork(object state)
        {
            try
            {
                while (_httpListener.IsListening)
                {
                    var unused = ThreadPool.QueueUserWorkItem(ProcessRequestWork, _httpListener.GetContext());
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("Error of listening {0}", ex);
            }
        }

        /// <summary>
        /// The response stream is closed in finally, so the client gets a reply even if the
        /// callback or copy fails.
        /// </summary>
        private void ProcessRequestWork(object context)
        {
            var ctx = context as HttpListenerContext;
            try
            {
                if (ctx == null)
                    return;
                var rstr = _requestCallback(ctx.Request);

                var input = rstr.Body;
                var output = ctx.Response.OutputStream;
                // The content type is set before copying, since writing the body sends the
                // headers.
                ctx.Response.ContentType = rstr.ContentType;
                input.CopyTo(output);
                output.Flush();
                input.Close();
            }
            catch (Exception ex)
            {
                if (ctx != null)
                {
                    _logger.LogError(ex.Message + " -> " + ctx.Request.RawUrl);
                }
            }

            finally
            {
                if (ctx != null)
                    ctx.Response.OutputStream.Close();
            }
        }

        /// <summary>
        /// Any exception from stopping or closing is swallowed, including when no listener was ever
        /// created.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _httpListener.Stop();
                _httpListener.Close();
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch (Exception)
            { }
        }
    }

    /// <summary>
    /// Holds the callback's result: a body stream that the server copies to the response and then
    /// closes, plus its content type.
    /// </summary>
    public struct HttpResponseData
    {
        internal Stream Body;
        internal string ContentType;
    }
}
