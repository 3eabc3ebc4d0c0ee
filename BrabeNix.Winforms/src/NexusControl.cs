/*
 * Hosts a web applet inside a user control. The constructor docks a WebView2 browser, and
 * BindControlAsync later starts the browser, exposes the data hub to page scripts, wires the hub's
 * event callback into the page and navigates to the applet URL. BindControlAsync must finish
 * before ExecuteScriptAsync is called or hub events can reach the page.
 */
using Microsoft.Web.WebView2.Core;
using BrabeNix.DataHubHost;
using BrabeNix.Winforms.BindableForm;
using System.ComponentModel;
using System.Text.Json;

namespace BrabeNix.Winforms
{
    public class NexusControl : UserControl, IBindableForm
    {
        /// <summary>
        /// Browser user data folder under the temp directory; NexusForm uses the same path, so both
        /// share one browser profile.
        /// </summary>
        public string DataPath => Path.Combine(Path.GetTempPath(), "NexusData");

        private readonly Microsoft.Web.WebView2.WinForms.WebView2 _webView;
        private IContainer components;

        public NexusControl()
        {
            InitializeComponent();
            // In the designer no browser is created and _webView stays null.
            if (DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }
            Environment.SetEnvironmentVariable("GRPC_DNS_RESOLVER", "native");

            _webView = new Microsoft.Web.WebView2.WinForms.WebView2
            {
                Dock = DockStyle.Fill
            };
            Controls.Add(_webView);

        }

        public async Task BindControlAsync(IDataHubHost datahubHost, string appletUrl)
        {
            // A null browser folder selects the installed WebView2 runtime.
            var env = await CoreWebView2Environment.CreateAsync(
                null,
                DataPath);

            await _webView.EnsureCoreWebView2Async(env);

            // Allow scripts in applet to interact with this data hub
            _webView.CoreWebView2.AddHostObjectToScript("datahub", datahubHost);

            // Indicate how host can raise events in applet
            datahubHost.SetEventInvoker(RaiseEventAsync);

            // Register script - executed for every document _before_ it loads
            var js = (await datahubHost.GetJavascriptShim());
            await _webView.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(js);

            // The host object and shim are registered before navigating, so the applet's first
            // document already sees them.
            _webView.Stop(); // halts on-going navigation
            _webView.Source = new Uri(appletUrl);
        }
        public Task<string> ExecuteScriptAsync(string script)
        {
            return _webView.ExecuteScriptAsync(script);
        }

        /// <summary>
        /// Serialize turns the event JSON into a quoted, escaped JavaScript string literal, so it
        /// reaches raiseEventAsync as one string argument rather than as spliced code.
        /// </summary>
        private async Task RaiseEventAsync(string eventJson) => await _webView.CoreWebView2.ExecuteScriptAsync($"window.datahub.raiseEventAsync({JsonSerializer.Serialize(eventJson)});");

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            SuspendLayout();
            // 
            // NexusControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "NexusControl";
            Size = new Size(1002, 553);
            ResumeLayout(false);
        }
    }
}
