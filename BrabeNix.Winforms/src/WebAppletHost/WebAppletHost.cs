/*
 * Opens applets as WebView2-backed forms or user controls. It closes the opened forms when the
 * integration service disconnects or loses its project, when authentication is lost, or on
 * Dispose. Each open creates the form or control, asks the service for the applet URL and a data
 * hub host, wires the hub's close event and filter callback, then binds the view to the hub. Forms
 * are kept in a concurrent bag so CloseForms can drain and close them; user controls are left to
 * their caller.
 */
using BrabeNix.Authentication;
using BrabeNix.DataHubHost;
using BrabeNix.Winforms.BindableForm;
using System.Collections.Concurrent;

namespace BrabeNix.Winforms.WebAppletHost
{
    public class WebAppletHost : IWebAppletHost, IDisposable
    {
        private readonly IBrabeNixService _brabeNixService;
        private readonly IAuthenticationService _authenticationService;

        /// <inheritdoc />
        public event Action<AppletClosedArgs> AppletClosed;

        /// <summary>
        /// Handed to each data hub when an applet is opened; changing it later does not reach hubs
        /// already created.
        /// </summary>
        public Func<Hub.Api.Mm.V1.Publish.Entity, Task<bool>> FilterEntitiesFunc { get; set; }

        private readonly ConcurrentBag<Form> _openedForms = new();

        public WebAppletHost(IBrabeNixService brabeNixService, IAuthenticationService authenticationService)
        {
            _brabeNixService = brabeNixService;
            _brabeNixService.IntegrationStatusChanged += HandleNexusStatusChanged;

            _authenticationService = authenticationService;
            _authenticationService.AuthenticationStatusChanged += HandleAuthenticationStatusChanged;
        }

        public void Dispose()
        {
            if (_brabeNixService != null)
            {
                _brabeNixService.IntegrationStatusChanged -= HandleNexusStatusChanged;
            }

            if (_authenticationService != null)
            {
                _authenticationService.AuthenticationStatusChanged -= HandleAuthenticationStatusChanged;
            }

            CloseForms();
        }

        /// <inheritdoc />
        public async Task<Form> OpenWebFormAsync<TForm>(string appletName) where TForm : Form, IBindableForm
        {
            // Requires a public parameterless constructor; the instance is created before the URL
            // lookup.
            var form = Activator.CreateInstance<TForm>();

            var appletUrl = await _brabeNixService.GetAppletUrlAsync(appletName);
            // A null URL means the service could not supply the applet; the caller gets null
            // instead of a form.
            if (appletUrl == null)
            {
                MessageBox.Show("Unable to open applet, are you connected?", "Nexus", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            var dataHubHost = await _brabeNixService.GetDataHubHostAsync();

            // Closing the applet closes the form hosting it; SafeClose moves the call to the
            // form's thread if needed.
            dataHubHost.AppletClosed += (AppletClosedArgs AppletClosedArgs) => { SafeClose(form); };
            dataHubHost.AppletClosed += OnAppletClosed;

            dataHubHost.FilterEntitiesFunc = FilterEntitiesFunc;

            await form.BindControlAsync(dataHubHost, appletUrl);
            // Recorded only after binding succeeds, so a form whose binding throws is not tracked.
            _openedForms.Add(form);
            form.Show();
            return form;

        }

        /// <inheritdoc />
        public async Task<Form> OpenWebFormAsync(string appletName)
        {
            return await OpenWebFormAsync<NexusForm>(appletName);
        }

        /// <inheritdoc />
        public async Task<UserControl> CreateUserControlAsync<TUserControl>(string appletName) where TUserControl : UserControl, IBindableForm
        {
            var control = Activator.CreateInstance<TUserControl>();

            var appletUrl = await _brabeNixService.GetAppletUrlAsync(appletName);
            if (appletUrl == null)
            {
                MessageBox.Show("Unable to open applet, are you connected?", "Nexus", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return null;
            }
            var dataHubHost = await _brabeNixService.GetDataHubHostAsync();
            // Unlike forms, controls are not closed when the applet closes; only the AppletClosed
            // event is forwarded.
            dataHubHost.AppletClosed += OnAppletClosed;
            dataHubHost.FilterEntitiesFunc = FilterEntitiesFunc;
           
            await control.BindControlAsync(dataHubHost, appletUrl);
            
            return control;
        }

        /// <inheritdoc />
        public async Task<UserControl> CreateUserControlAsync(string appletName)
        {
            return await CreateUserControlAsync<NexusControl>(appletName);
        }

        private static bool SafeClose(Form form)
        {
            // Returns false without touching forms that are null, disposed or without a window
            // handle.
            if ((form != null) && !form.IsDisposed && form.IsHandleCreated)
            {
                MethodInvoker closeInvoker = () => { form.Close(); };
                // Invoke runs Close synchronously on the form's UI thread when called from another
                // thread.
                if (form.InvokeRequired)
                {
                    form.Invoke(closeInvoker);
                }
                else
                {
                    closeInvoker();
                }

                return true;
            }

            return false;
        }

        private void CloseForms()
        {
            // TryTake removes each form as it goes, so the bag is empty afterwards, including
            // forms SafeClose skipped because the user had already closed them.
            while (_openedForms.TryTake(out var existingForm))
            {
                SafeClose(existingForm);
            }
        }

        private void HandleNexusStatusChanged(object sender, NexusStatusChangedEventArgs e)
        {
            // Any loss of connection or of the attached project closes the tracked forms.
            if (!e.BrabeNixStatus.IsConnected || !e.BrabeNixStatus.IsProjectAttached)
            {
                CloseForms();
            }
        }

        private void HandleAuthenticationStatusChanged(object sender, AuthenticationStatusChangedEventArgs e)
        {
            if (!e.AuthenticationStatus.IsAuthenticated)
            {
                CloseForms();
            }
        }

        private void OnAppletClosed(AppletClosedArgs args)
        {
            AppletClosed?.Invoke(args);
        }
    }
}
