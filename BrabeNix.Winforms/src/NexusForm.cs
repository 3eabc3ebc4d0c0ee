/*
 * Shows a web applet in a top-level window, set up the same way as NexusControl. The constructor
 * adds a docked WebView2, and BindControlAsync creates its browser environment, exposes the data
 * hub to scripts and lets the hub push events into the page. Only after that does it navigate to
 * the applet.
 */
using Microsoft.Web.WebView2.Core;
using BrabeNix.DataHubHost;
using BrabeNix.Winforms.BindableForm;
using System.ComponentModel;
using System.Text.Json;

namespace BrabeNix.Winforms
{
    public class NexusForm : Form, IBindableForm
    {
        /// <summary>
        /// Temp-directory profile folder shared with NexusControl.
        /// </summary>
        public string DataPath => Path.Combine(Path.GetTempPath(), "NexusData");
        private readonly Microsoft.Web.WebView2.WinForms.WebView2 _webView;
        private IContainer components;

        public NexusForm()
        {
            InitializeComponent();
            if (DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }
            // Process-wide setting; it applies to everything running in this process, not just
            // this form.
            Environment.SetEnvironmentVariable("GRPC_DNS_RESOLVER", "native");

            _webView = new Microsoft.Web.WebView2.WinForms.WebView2
            {
                Dock = DockStyle.Fill
            };
            Controls.Add(_webView);
        }

        /// <summary>
        /// Called by the data hub host; the JSON string is serialized again so it arrives in the
        /// page as a string literal argument.
        /// </summary>
        private async Task RaiseEventAsync(string eventJson) => await _webView.CoreWebView2.ExecuteScriptAsync($"window.datahub.raiseEventAsync({JsonSerializer.Serialize(eventJson)});");

        public async Task BindControlAsync(IDataHubHost datahubHost, string appletUrl)
        {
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

            // Stopping first cancels any navigation already under way before the applet URL is
            // loaded.
            _webView.Stop(); // halts on-going navigation
            _webView.Source = new Uri(appletUrl);
        }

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
            // 
            // NexusForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1584, 861);
            Name = "NexusForm";
            Text = "NexusForm";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
