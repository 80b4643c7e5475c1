/*
 * Serves the web UI from embedded assembly resources through a local HTTP server and connects the
 * page to native code. NavigateToHost starts the server, registers a callback with the
 * RequestDispatcher and publishes the server address through Url. Each resource request maps the
 * raw URL path to a manifest resource name. When a native call reports back, the callback builds a
 * JavaScript expression and runs it on the UI thread through JavaScriptToExecute and
 * ExecuteJavaScript. The first completed page load installs the dispatcher as the scripting object
 * and runs a script.
 */
#region

using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Safe.Core.Constants;
using Utils.Core.ServiceFacade.Payload;
using NativeBridge;

#endregion


namespace WebHost
{
    public class LocalServerViewModel : ViewModelBase
    {
        #region Private/Protected

        private const string LocalHostUrl = "localhost";

        private const int ResourceServerPortNumber = 18801;

        private readonly RequestDispatcher _applicationObjectForJs;

        private readonly LocalHttpServer _assemblyResourceServer;

        private readonly HostWindow _hostWindow;

        private object _objectForScripting;

        private Uri _url;

        private RelayCommand _webViewLoadedCommand;

        /// <summary>
        /// Prefix of every manifest resource name looked up here and in ResourceFileProvider; it is
        /// a writable static, so changing it affects both.
        /// </summary>
        internal static string ResourcePrefix = "Safe.Adapter.GUI.";

        /// <summary>
        /// Returns false with nothing else changed when StartOnAvailablePort yields null; otherwise
        /// the returned string becomes both Url and the host window's Url, so it must parse as an
        /// absolute URI.
        /// </summary>
        public bool NavigateToHost()
        {
            // Find port which is not used

            string retVal = _assemblyResourceServer.StartOnAvailablePort(LocalHostUrl, ResourceServerPortNumber, 100);

            if (retVal == null)
            {
                return false;
            }

            // Listening starts before Url is set and announced, so a page requested in response to
            // that change can already be served.
            _assemblyResourceServer.StartListening();

            // Registers the handler that turns native call results into JavaScript callback
            // expressions.
            _applicationObjectForJs.RegisterCallbackHandler(
                new ScriptCallbackHandler(ApplicationObjectForJsOnNativeCallInputInvokedEvent));

            Url = new Uri(retVal);

            _hostWindow.Url = retVal;

            Logger.Debug("WebUI component host initialized to: {0}", retVal);

            return true;
        }

        /// <summary>
        ///     Shutdowns this instance.
        /// </summary>
        public void DisposeServer()
        {
            // Shutdown the resource server
            if (_assemblyResourceServer != null)
            {
                _assemblyResourceServer.Dispose();
            }
        }

        /// <summary>
        ///     Serves an embedded resource for a request to the local server.
        /// </summary>
        /// <param name="request">Incoming HTTP request</param>
        private HttpResponseData HandleResourceRequest(HttpListenerRequest request)
        {
            // Example, when the string checks and replacements below do not apply: RawUrl
            // "/css/site.css?v=2#top" loses "#top", then "?v=2", then its leading slash, giving
            // "css/site.css". The slash swap makes it "css\site.css", its extension is ".css" and
            // the resource looked up is ResourcePrefix + "css.site.css".
            string resourcePath = request.RawUrl;

            if (resourcePath.Contains('#'))
            {
                resourcePath = resourcePath.Substring(0, resourcePath.IndexOf('#'));
            }

            if (resourcePath.Contains('?'))
            {
                resourcePath = resourcePath.Substring(0, resourcePath.IndexOf('?'));
            }

            // Drops the first character, the leading slash of an ordinary RawUrl.
            resourcePath = resourcePath.Substring(1);

            // A path ending in the string read with key 679 loses its last character; that string
            // alone, or an empty path, is replaced by the fallback path read with key 682.
            if (resourcePath.EndsWith(StringDecryptor.ReadString(679)))
            {
                resourcePath = resourcePath.Substring(0, resourcePath.Length - 1);
            }

            if (resourcePath.Equals(StringDecryptor.ReadString(679)) || resourcePath.Length < 1)
            {
                resourcePath = StringDecryptor.ReadString(682);
            }

            // These backslashes become dots when the manifest name is built, so folders map to
            // dotted resource names.
            resourcePath = resourcePath.Replace('/', '\\');
            resourcePath = resourcePath.Replace(StringDecryptor.ReadString(703), StringDecryptor.ReadString(710));

            // Everything from the last dot onward, such as ".css", is passed to GetMimeMapping.
            string extension = resourcePath.Substring(resourcePath.LastIndexOf('.'));

            // Body is null when no resource has that name, and the response is still returned.
            var response = new HttpResponseData
            {
                Body = Assembly.GetExecutingAssembly()
                    .GetManifestResourceStream(ResourcePrefix + resourcePath.Replace('\\', '.'))
            };

            // The framework's MIME mapping answers application/octet-stream for an unknown
            // extension.
            string contentType = System.Web.MimeMapping.GetMimeMapping(extension);

            if (contentType == null)
            {
                Logger.Error(string.Concat(StringDecryptor.ReadString(713), resourcePath,
                    StringDecryptor.ReadString(734), extension, StringDecryptor.ReadString(753)));
            }
            else
            {
                response.ContentType = contentType;
            }

            return response;
        }

        /// <summary>
        ///     Callback executed whenever a JS object is invoking native code
        /// </summary>
        /// <param name="nativeCallInputHeader">Input payload header</param>
        /// <param name="statusCode">HTTP status code</param>
        /// <param name="statusObject">
        ///     Any additional payload added by method handler. Will be converted to JSON string upon JS
        ///     call return!
        /// </param>
        private void ApplicationObjectForJsOnNativeCallInputInvokedEvent(
            NativeCallInputHeader nativeCallInputHeader, HttpStatusCode statusCode, object statusObject)
        {
            // The format receives the callback name, the transaction id serialized by ToJson and
            // wrapped by the format read with key 853, the status code as an integer (200 for OK),
            // and the status object serialized and wrapped the same way.
            string clientExpression = string.Format(
                AppIdentifiers.WebUiConstants.JsClientCallbackExpressionFormat,
                nativeCallInputHeader.CallbackFunctionName,
                string.Format(StringDecryptor.ReadString(853),
                    _applicationObjectForJs.ToJson(nativeCallInputHeader.TransactionId)),
                (int)statusCode,
                string.Format(StringDecryptor.ReadString(853), _applicationObjectForJs.ToJson(statusObject)));

            // The expression is then run on the UI thread through Dispatcher.Invoke, which blocks
            // the calling thread until it finishes; with no current Application it is dropped.
            Logger.Debug("Javascript response client expression string: {0}", clientExpression);

            // execute JS callback
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(
                    delegate { ExecuteClientScriptExpression(clientExpression); });
        }

        /// <summary>
        ///     Actions executed on WebViewLoaded event handler.
        /// </summary>
        private void WebViewLoadedCommandAction()
        {
            // Set new host object

            if (ObjectForScripting == null)
            {
                // The null check means the dispatcher is installed and the script read with key
                // 921 runs only on the first completed load; later loads skip both.
                ObjectForScripting = _applicationObjectForJs;

                ExecuteClientScriptExpression(StringDecryptor.ReadString(921));
            }
        }

        private bool WebViewLoadedCommandPredicate()
        {
            return true;
        }

        private void ExecuteClientScriptExpression(string clientScriptExpression)
        {
            // The text is stored before the command runs because Execute receives only this view
            // model, not the script.
            JavaScriptToExecute = clientScriptExpression;

            // With no command assigned, the expression is stored but never run.
            if (ExecuteJavaScript != null)
            {
                if (ExecuteJavaScript.CanExecute(this))
                {
                    ExecuteJavaScript.Execute(this);
                }
            }
        }

        #endregion

        #region Commands

        /// <summary>
        ///     Command for handling WebView 'Load Completed' events
        /// </summary>
        public ICommand WebViewLoadedCommand
        {
            get
            {
                // Created lazily once; the empty setter below discards assignments, so this
                // command cannot be replaced.
                return _webViewLoadedCommand ??
                       (_webViewLoadedCommand =
                           new RelayCommand(WebViewLoadedCommandAction, WebViewLoadedCommandPredicate));
            }
            set { }
        }

        #endregion


        public LocalServerViewModel(RequestDispatcher applicationObjectForJs,
            ILogger logger,
            WindowSettings applicationSettings, HostWindow hostWindow)
        {
            // With null settings, Title stays null.
            if (applicationSettings != null)
            {
                Title = applicationSettings.MainWindowTitle;
            }

            _applicationObjectForJs = applicationObjectForJs;

            // Assigned to the field directly, so no PropertyChanged is raised during construction.
            _logger = logger;

            _hostWindow = hostWindow;

            BrowserEmulation.SetEmulationMode(EmulationMode.Ie10Emulation);

            // The server is only created here; it does not listen until NavigateToHost starts it,
            // and DisposeServer releases it.
            _assemblyResourceServer = new LocalHttpServer(HandleResourceRequest, logger);
        }


        #region Public properties

        private ICommand _executeJavaScript;

        /// <summary>
        ///     JS callback expression command.
        /// </summary>
        public ICommand ExecuteJavaScript
        {
            get { return _executeJavaScript; }
            set { _executeJavaScript = value; }
        }

        private string _javaScriptToExecute;

        /// <summary>
        ///     JS callback expression to execute.
        /// </summary>
        public string JavaScriptToExecute
        {
            get { return _javaScriptToExecute; }
            set
            {
                _javaScriptToExecute = value;
                RaisePropertyChanged(() => JavaScriptToExecute);
            }
        }

        private ILogger _logger;

        public ILogger Logger
        {
            get { return _logger; }
            set
            {
                _logger = value;
                RaisePropertyChanged(() => Logger);
            }
        }

        /// <summary>
        ///     Object bridge, providing J-Script to CLR access to the managed objects
        /// </summary>
        public object ObjectForScripting
        {
            get { return _objectForScripting; }
            set
            {
                _objectForScripting = value;
                RaisePropertyChanged(() => ObjectForScripting);
            }
        }

        private string _title;

        /// <summary>
        ///     Window title
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        /// <summary>
        ///     Bindable Url to handle
        /// </summary>
        public Uri Url
        {
            get { return _url; }
            set
            {
                _url = value;
                RaisePropertyChanged(() => Url);
            }
        }

        #endregion
    }
}
