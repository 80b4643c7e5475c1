/*
 * Hosts the Browser element as a bindable WPF control: setting UriDependencyProperty navigates it,
 * and setting ObjectForScriptingDependencyProperty hands an object to page script. When a page
 * finishes loading, WebViewLoadCompleteCommand runs with the control as its parameter. On Loaded,
 * if no ExecuteJavaScriptCommand was supplied, the control creates one. That command runs the
 * current JavaScriptToExecute text in the page through MSHTML and logs failures via Logger. Ctrl+O
 * is swallowed before the browser sees it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using GalaSoft.MvvmLight.CommandWpf;
using mshtml;
using RelayCommand = GalaSoft.MvvmLight.CommandWpf.RelayCommand;
using NativeBridge;

namespace WebHost
{
    public partial class JsWebViewControl : UserControl
    {
        public JsWebViewControl()
        {
            InitializeComponent();
            Loaded += JsWpfWebView_Loaded;
            Browser.LoadCompleted += WebView_LoadCompleted;
            PreviewKeyDown += JsWpfWebView_PreviewKeyDown;
        }

        #region Dependency Properties

        /// <summary>
        /// Defaults to an empty string, so CanExecuteScript reports false until script text is set.
        /// </summary>
        public static readonly DependencyProperty JavaScriptToExecuteProperty = DependencyProperty.Register(
            "JavaScriptToExecute",
            typeof(string),
            typeof(JsWebViewControl),
            new PropertyMetadata(string.Empty));

        public string JavaScriptToExecute
        {
            get { return (string)GetValue(JavaScriptToExecuteProperty); }
            set { SetValue(JavaScriptToExecuteProperty, value); }
        }

        /// <summary>
        /// Its change callback ignores this property; a value already present when the control
        /// loads is kept instead of creating the default command.
        /// </summary>
        public static readonly DependencyProperty ExecuteJavaScriptCommandProperty = DependencyProperty
            .Register("ExecuteJavaScriptCommand", typeof(ICommand), typeof(JsWebViewControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None,
                    BindableSourcePropertyChanged));

        public ICommand ExecuteJavaScriptCommand
        {
            get { return (ICommand)GetValue(ExecuteJavaScriptCommandProperty); }
            set { SetValue(ExecuteJavaScriptCommandProperty, value); }
        }

        public static readonly DependencyProperty WebViewLoadCompleteCommandProperty = DependencyProperty
            .Register("WebViewLoadCompleteCommand", typeof(ICommand), typeof(JsWebViewControl),
                new PropertyMetadata(null));

        public ICommand WebViewLoadCompleteCommand
        {
            get { return (ICommand)GetValue(WebViewLoadCompleteCommandProperty); }
            set { SetValue(WebViewLoadCompleteCommandProperty, value); }
        }

        /// <summary>
        /// Registered under the same name as its CLR wrapper, which lets
        /// BindableSourcePropertyChanged recognise changes to it by name.
        /// </summary>
        public static readonly DependencyProperty ObjectForScriptingProperty =
            DependencyProperty.Register("ObjectForScriptingDependencyProperty", typeof(object),
                typeof(JsWebViewControl),
                new PropertyMetadata(null, BindableSourcePropertyChanged));

        public object ObjectForScriptingDependencyProperty
        {
            get { return GetValue(ObjectForScriptingProperty); }
            set { SetValue(ObjectForScriptingProperty, value); }
        }

        public static readonly DependencyProperty UriProperty = DependencyProperty.Register(
            "UriDependencyProperty", typeof(string),
            typeof(JsWebViewControl),
            new PropertyMetadata(null, BindableSourcePropertyChanged));

        public string UriDependencyProperty
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        /// <summary>
        /// Used only by ExecuteScript to report script failures; the shared change callback does
        /// nothing for it.
        /// </summary>
        public static readonly DependencyProperty LoggerDependencyProperty = DependencyProperty.Register(
            "Logger", typeof(ILogger),
            typeof(JsWebViewControl),
            new PropertyMetadata(null, BindableSourcePropertyChanged));

        public ILogger Logger
        {
            get { return (ILogger)GetValue(LoggerDependencyProperty); }
            set { SetValue(LoggerDependencyProperty, value); }
        }


        #endregion

        #region Dependency Properties Handlers

        /// <summary>
        /// Shared change callback for four properties. It compares the changed property's
        /// registered name with the wrapper name that GetPropertyName extracts, and it acts only
        /// for the URI and scripting-object properties.
        /// </summary>
        public static void BindableSourcePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (o is JsWebViewControl)
            {
                var view = (JsWebViewControl)o;

                if (e.Property.Name == GetPropertyName(() => view.UriDependencyProperty))
                {
                    // The string must be an absolute URI: null or relative text makes the Uri
                    // constructor throw inside this callback.
                    view.Browser.Navigate(new Uri(view.UriDependencyProperty));
                }
                else if (e.Property.Name == GetPropertyName(() => view.ObjectForScriptingDependencyProperty))
                {
                    // Passes the object straight to the browser, so page script can reach it as
                    // window.external.
                    view.Browser.ObjectForScripting = view.ObjectForScriptingDependencyProperty;
                }
            }
        }

        private void JsWpfWebView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.O)
            {
                // Modifiers must equal Control exactly, so Ctrl+O is blocked while Ctrl+Shift+O
                // still passes; handling it in the tunnelling preview stage keeps the key from
                // reaching the browser.
                if (e.KeyboardDevice.Modifiers == ModifierKeys.Control)
                {
                    e.Handled = true;                    
                }
            }
        }

        #endregion

        #region UI Events

        private void WebView_LoadCompleted(object sender, NavigationEventArgs e)
        {
            // The control itself is the command parameter, so a handler can reach it after each
            // completed navigation.
            if (WebViewLoadCompleteCommand != null)
            {
                if (WebViewLoadCompleteCommand.CanExecute(this))
                {
                    WebViewLoadCompleteCommand.Execute(this);
                }
            }
        }

        #endregion

        private void JsWpfWebView_Loaded(object sender, RoutedEventArgs e)
        {
            // A command set before loading is kept; otherwise a RelayCommand wired to
            // ExecuteScript and CanExecuteScript is created.
            if (ExecuteJavaScriptCommand == null)
            {
                ExecuteJavaScriptCommand = new RelayCommand(ExecuteScript,
                    CanExecuteScript);
            }
        }

        public void ExecuteScript()
        {
            try
            {
                // A missing document or a script error throws here and is logged by the catch
                // below rather than propagated.
                object res =
                    ((IHTMLDocument2)Browser.Document).parentWindow.execScript(JavaScriptToExecute, "JAVASCRIPT");
            }
            catch (Exception exception)
            {
                Logger.Error("Client script expression got error", exception);
            }
        }


        public bool CanExecuteScript()
        {
            return !string.IsNullOrEmpty(JavaScriptToExecute);
        }


        /// <summary>
        /// Turns a lambda such as () =&gt; view.UriDependencyProperty into "UriDependencyProperty".
        /// The body must be a member access and the member a property, or ArgumentException is
        /// thrown; a null expression throws ArgumentNullException.
        /// </summary>
        protected static string GetPropertyName<T>(System.Linq.Expressions.Expression<Func<T>> memberExpression)
        {
            if (memberExpression == null) throw new ArgumentNullException("memberExpression");
            var extractedMemberExpression = memberExpression.Body as System.Linq.Expressions.MemberExpression;
            if (extractedMemberExpression == null)
                throw new ArgumentException("The expression is not a member access expression.", "memberExpression");
            var propertyInfo = extractedMemberExpression.Member as System.Reflection.PropertyInfo;
            if (propertyInfo == null)
                throw new ArgumentException("The member access expression does not access a property.",
                    "memberExpression");
            return propertyInfo.Name;
        }
    }
}
