namespace WcfCGServicesHost {
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    using System.Windows;
    using System.Threading;
    using System.Windows.Media.Animation;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Media.Imaging;
    using System.Windows.Forms;
    using System.Collections.Concurrent;
    using WcfCGServices.Library;
    using WcfCGServices.Contracts.Messages;

    /// <summary>
    /// Class MainWindow.
    /// </summary>
    public partial class MainWindow : Window {
        private const string IdleImageUri = "pack://application:,,,/WcfCGServicesHost;component/Resources/idle.png";
        private const string ProgressImageUri = "pack://application:,,,/WcfCGServicesHost;component/Resources/progress.png";

        private bool isClosing = false;

        private NotifyIcon notifyIcon = null;
        private WindowState storedWindowState = WindowState.Normal;

        private ServiceHost wcgServiceHost = null;
        private CallLogger callLogger = null;

        private SynchronizationContext context = null;


        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow" /> class.
        /// </summary>
        public MainWindow() {
            this.InitializeComponent();

            this.btnExit.Click += new RoutedEventHandler(btnExit_Click);
            this.StateChanged += new EventHandler(OnStateChanged);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(OnIsVisibleChanged);
            // This is captured in the constructor, so it is the UI thread's context.
            this.context = SynchronizationContext.Current;

            CreateNotifyIcon();

            StartServices();
        }

        /// <summary>
        /// Reviews the <see cref="E:System.Windows.Window.Closing" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.ComponentModel.CancelEventArgs" /> that contains the event data.</param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            // Closing the window only minimizes it, and OnStateChanged then hides it to the tray.
            // Only CloseApplication sets the flag that lets the close go through.
            if(!this.isClosing) {
                e.Cancel = true;
                this.WindowState = WindowState.Minimized;
            }
            else {
                // The host is closed before the icon is disposed, because the Busy/Idle handlers
                // touch notifyIcon.
                StopServices();
                ShowTrayIcon(false);
                notifyIcon.Dispose();
                notifyIcon = null;
            }
        }


        /// <summary>
        /// Creates the notify icon.
        /// </summary>
        private void CreateNotifyIcon() {
            notifyIcon = new NotifyIcon();
            notifyIcon.Text = this.Title;
            notifyIcon.Icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("WcfCGServicesHost.appIconIdle.ico"));
            notifyIcon.ContextMenu = new ContextMenu();

            MenuItem openMenuItem = new MenuItem("Open", OnContextMenuOpen);
            openMenuItem.Index = 0;
            openMenuItem.DefaultItem = true;

            MenuItem exitMenuItem = new MenuItem("Exit", OnContextMenuExit);
            exitMenuItem.Index = 1;

            notifyIcon.ContextMenu.MenuItems.Add(openMenuItem);
            notifyIcon.ContextMenu.MenuItems.Add(exitMenuItem);

            notifyIcon.DoubleClick += new EventHandler(notifyIcon_DoubleClick);
        }

        /// <summary>
        /// Checks the tray icon.
        /// </summary>
        private void CheckTrayIcon() {
            ShowTrayIcon(!this.IsVisible);
        }

        /// <summary>
        /// Shows the tray icon.
        /// </summary>
        /// <param name="show">if set to <c>true</c> [show].</param>
        private void ShowTrayIcon(bool show) {
            if(this.notifyIcon != null) {
                this.notifyIcon.Visible = show;
            }
        }

        /// <summary>
        /// Starts the services.
        /// </summary>
        private void StartServices() {
            string baseAddress = string.Format("net.tcp://{0}:{1}/WcgService",
                Environment.MachineName,
                Properties.Settings.Default.PortNumber
                );

            wcgServiceHost = new ServiceHost(typeof(WCGService), new Uri(baseAddress));
            // The default limit from settings is 67108864 bytes (64 MiB). Streamed mode avoids
            // buffering the whole message.
            NetTcpBinding binding = new NetTcpBinding()
            {
                MaxReceivedMessageSize = Properties.Settings.Default.MaxReceivedMessageSize,
                TransferMode = TransferMode.Streamed
            };
            ServiceEndpoint endpoint = wcgServiceHost.AddServiceEndpoint(typeof(IWCGService), binding, "");
            wcgServiceHost.Description.Behaviors.Clear();
            // Clearing first drops every default service behavior, so this attribute is the only
            // service-level configuration. Multiple concurrency with no sync context lets calls
            // run in parallel off the UI thread.
            wcgServiceHost.Description.Behaviors.Add(new ServiceBehaviorAttribute
            {
                UseSynchronizationContext = false,
                ConcurrencyMode = ConcurrencyMode.Multiple,
                IncludeExceptionDetailInFaults = true,
            });

            // The logger must exist before the endpoint behavior captures it, and both must be in
            // place before Open for the inspector to be attached.
            CreateCallLogger();
            endpoint.Behaviors.Add(new CallLoggingEndpointBehavior(this.callLogger));
            wcgServiceHost.Open();
        }

        /// <summary>
        /// Stops the services.
        /// </summary>
        private void StopServices() {
            if(this.wcgServiceHost != null) {
                this.wcgServiceHost.Close();
                this.wcgServiceHost = null;
            }
            if(this.callLogger != null) {
                // Handlers are detached so a logger that is still referenced cannot call back into
                // this window.
                this.callLogger.Busy -= this.OnCallLoggerBusy;
                this.callLogger.Idle -= this.OnCallLoggerIdle;
                this.callLogger = null;
            }
        }

        /// <summary>
        /// Creates the call logger.
        /// </summary>
        private void CreateCallLogger() {
            this.callLogger = new CallLogger();
            this.callLogger.Busy += new EventHandler(this.OnCallLoggerBusy);
            this.callLogger.Idle += new EventHandler(this.OnCallLoggerIdle);
        }

        /// <summary>
        /// Closes the application.
        /// </summary>
        private void CloseApplication() {
            this.isClosing = true;
            this.Close();
        }

        /// <summary>
        /// Shows the UI.
        /// </summary>
        private void ShowUI() {
            // Show must come before setting WindowState. Restoring while hidden would leave the
            // window invisible.
            this.Show();
            this.WindowState = this.storedWindowState;
            this.Activate();
        }

        /// <summary>
        /// Shows the status image.
        /// </summary>
        /// <param name="imageUri">The image URI.</param>
        private void ShowStatusImage(string imageUri) {
            this.imgProgress.Source = new BitmapImage(new Uri(imageUri));
        }

        /// <summary>
        /// Shows the embedded icon in the tray, disposing the icon it replaces and the resource
        /// stream.
        /// </summary>
        /// <param name="resourceName">The manifest resource name of the icon.</param>
        private void ShowTrayIconImage(string resourceName) {
            using(var iconStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName)) {
                Icon previousIcon = this.notifyIcon.Icon;
                this.notifyIcon.Icon = new Icon(iconStream);
                previousIcon.Dispose();
            }
        }

        /// <summary>
        /// Handles the Click event of the btnExit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        void btnExit_Click(object sender, RoutedEventArgs e) {
            this.CloseApplication();
        }

        /// <summary>
        /// Handles the DoubleClick event of the notifyIcon control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void notifyIcon_DoubleClick(object sender, EventArgs e) {
            this.ShowUI();
        }

        /// <summary>
        /// Handles the StateChanged event of the window.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnStateChanged(object sender, EventArgs e) {
            // Minimizing hides the window, and the hidden state makes CheckTrayIcon show the tray
            // icon. Only non-minimized states are stored, so ShowUI restores the last normal or
            // maximized state.
            if(this.WindowState == WindowState.Minimized) {
                this.Hide();
            } 
            else
                this.storedWindowState = this.WindowState;
        }

        /// <summary>
        /// Handles the IsVisibleChanged event of the window.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            this.CheckTrayIcon();
        }

        /// <summary>
        /// Handles the CallLoggerIdle event of the callLogger control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnCallLoggerIdle(object sender, EventArgs e) {
            // BeginInvoke queues the UI update without blocking the service thread, so a call
            // still running while StopServices closes the host on the UI thread can finish. An
            // update that runs after the icon is disposed at closing does nothing.
            this.Dispatcher.BeginInvoke(new System.Action(() => {
                if(this.notifyIcon == null)
                    return;
                this.txtMessage.Text = "Idle";
                this.ShowTrayIconImage("WcfCGServicesHost.appIconIdle.ico");
                this.ShowStatusImage(MainWindow.IdleImageUri);

                Storyboard storyboard = (Storyboard)this.Resources["progressStoryboard"];
                storyboard.Stop();
            }));
        }

        /// <summary>
        /// Handles the CallLoggerBusy event of the callLogger control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnCallLoggerBusy(object sender, EventArgs e) {
            this.Dispatcher.BeginInvoke(new System.Action(() => {
                if(this.notifyIcon == null)
                    return;
                this.txtMessage.Text = "Busy";
                this.ShowTrayIconImage("WcfCGServicesHost.appIconBusy.ico");
                this.ShowStatusImage(MainWindow.ProgressImageUri);

                Storyboard storyboard = (Storyboard)this.Resources["progressStoryboard"];
                storyboard.Begin();
                // The angle is reset after Begin so that each busy period starts the spin from
                // upright.
                this.imgProgressTransform.Angle = 0;
            }));
        }

        /// <summary>
        /// Handles the MenuItem.Click event for the Open menu item.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnContextMenuOpen(object sender, EventArgs e) {
            this.ShowUI();
        }

        /// <summary>
        /// Handles the MenuItem.Click event for the Exit menu item.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnContextMenuExit(object sender, EventArgs e) {
            this.CloseApplication();
        }
    }


    /// <summary>
    /// Class CallLoggingEndpointBehavior.
    /// </summary>
    public class CallLoggingEndpointBehavior : IEndpointBehavior {
        private CallLogger callLogger = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="CallLoggingEndpointBehavior"/> class.
        /// </summary>
        /// <param name="callLogger">The call logger.</param>
        public CallLoggingEndpointBehavior(CallLogger callLogger) {
            this.callLogger = callLogger;
        }

        /// <summary>
        /// Implement to pass data at runtime to bindings to support custom behavior.
        /// </summary>
        /// <param name="endpoint">The endpoint to modify.</param>
        /// <param name="bindingParameters">The objects that binding elements require to support the behavior.</param>
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) {
        }

        /// <summary>
        /// Implements a modification or extension of the client across an endpoint.
        /// </summary>
        /// <param name="endpoint">The endpoint that is to be customized.</param>
        /// <param name="clientRuntime">The client runtime to be customized.</param>
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) {
        }

        /// <summary>
        /// Implements a modification or extension of the service across an endpoint.
        /// </summary>
        /// <param name="endpoint">The endpoint that exposes the contract.</param>
        /// <param name="endpointDispatcher">The endpoint dispatcher to be modified or extended.</param>
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) {
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(this.callLogger);
        }

        /// <summary>
        /// Implement to confirm that the endpoint meets some intended criteria.
        /// </summary>
        /// <param name="endpoint">The endpoint to validate.</param>
        public void Validate(ServiceEndpoint endpoint) {
        }
    }

    /// <summary>
    /// Class CallLogger.
    /// </summary>
    public class CallLogger : IDispatchMessageInspector {
        private static ConcurrentStack<DateTime> callStack = new ConcurrentStack<DateTime>();

        /// <summary>
        /// Occurs when [busy].
        /// </summary>
        public event EventHandler Busy;
        /// <summary>
        /// Occurs when [idle].
        /// </summary>
        public event EventHandler Idle;

        /// <summary>
        /// Inspects a message after a request message has been received but prior to invoking the service operation.
        /// </summary>
        /// <param name="request">The request message.</param>
        /// <param name="channel">The incoming channel.</param>
        /// <param name="instanceContext">The current service instance.</param>
        /// <returns>The object used to correlate state. This object is passed back in the <see cref="M:System.ServiceModel.Dispatcher.IDispatchMessageInspector.BeforeSendReply(System.ServiceModel.Channels.Message@,System.Object)"/> method.</returns>
        public object AfterReceiveRequest(ref System.ServiceModel.Channels.Message request, System.ServiceModel.IClientChannel channel, System.ServiceModel.InstanceContext instanceContext) {
            // The stack is static, so every CallLogger instance shares it; it holds one entry per
            // request received and not yet replied to.
            callStack.Push(DateTime.Now);
            // This handler runs on a service thread, because the host turns
            // UseSynchronizationContext off. Subscribers must marshal to the UI themselves.
            if(this.Busy != null)
                this.Busy(this, EventArgs.Empty);
            // Null is returned because BeforeSendReply takes no correlation state.
            return null;
        }

        /// <summary>
        /// Inspects a message that was sent after a service operation has run but prior to sending the response message.
        /// </summary>
        /// <param name="reply">The response message.</param>
        /// <param name="correlationState">The correlation object returned from the <see cref="M:System.ServiceModel.Dispatcher.IDispatchMessageInspector.AfterReceiveRequest(System.ServiceModel.Channels.Message@,System.ServiceModel.IClientChannel,System.ServiceModel.InstanceContext)"/> method.</param>
        public void BeforeSendReply(ref System.ServiceModel.Channels.Message reply, object correlationState) {
            DateTime time = DateTime.MinValue;
            // Idle is raised after the reply that pops the last entry, so overlapping calls keep
            // the busy state until the final one replies. A reply with nothing on the stack raises
            // nothing.
            if(callStack.TryPop(out time) && callStack.IsEmpty && this.Idle != null)
                this.Idle(this, EventArgs.Empty);
        }
    }
}
