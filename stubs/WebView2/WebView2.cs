// Stand-in for the WebView2 Windows Forms browser control, which needs Windows and its browser
// runtime. It shows the address it was navigated to and runs no script.
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        private readonly Label _address = new Label { Dock = DockStyle.Fill };
        private Uri _source;

        public WebView2()
        {
            Controls.Add(_address);
        }

        public CoreWebView2 CoreWebView2 { get; private set; }

        public Uri Source
        {
            get => _source;
            set
            {
                _source = value;
                _address.Text = value?.ToString() ?? "";
            }
        }

        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            if (CoreWebView2 == null)
            {
                CoreWebView2 = new CoreWebView2(environment ?? CoreWebView2Environment.CreateAsync().Result);
            }
            return Task.CompletedTask;
        }

        /// <summary>Navigation completes as soon as Source is set, so none is ever in progress.</summary>
        public void Stop()
        {
        }

        public Task<string> ExecuteScriptAsync(string script)
        {
            if (CoreWebView2 == null)
            {
                throw new InvalidOperationException("CoreWebView2 is not initialized.");
            }
            return CoreWebView2.ExecuteScriptAsync(script);
        }
    }
}
