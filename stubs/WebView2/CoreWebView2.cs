// Stand-in for the WebView2 browser core, which needs Windows and its browser runtime.
// It keeps what a page would be given (host objects, scripts to run on each document) and
// runs no script: it loads no page and has no script engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2Environment
    {
        private CoreWebView2Environment(string userDataFolder)
        {
            UserDataFolder = userDataFolder;
        }

        internal string UserDataFolder { get; }

        /// <summary>There is no browser runtime to pick, so the browser folder is not used.</summary>
        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder = null, string userDataFolder = null)
        {
            return Task.FromResult(new CoreWebView2Environment(userDataFolder));
        }
    }

    public class CoreWebView2
    {
        private readonly Dictionary<string, object> _hostObjects = new Dictionary<string, object>();
        private readonly List<string> _documentCreatedScripts = new List<string>();
        private readonly List<string> _executedScripts = new List<string>();

        internal CoreWebView2(CoreWebView2Environment environment)
        {
            if (!string.IsNullOrEmpty(environment.UserDataFolder))
            {
                Directory.CreateDirectory(environment.UserDataFolder);
            }
        }

        /// <summary>The objects a page's script would reach under chrome.webview.hostObjects.</summary>
        public IReadOnlyDictionary<string, object> HostObjects => _hostObjects;

        /// <summary>The scripts a page would run before it loads; none is run here.</summary>
        public IReadOnlyList<string> DocumentCreatedScripts => _documentCreatedScripts;

        /// <summary>The scripts asked to run in the page; none is run here.</summary>
        public IReadOnlyList<string> ExecutedScripts => _executedScripts;

        public void AddHostObjectToScript(string name, object rawObject)
        {
            _hostObjects[name] = rawObject;
        }

        public Task<string> AddScriptToExecuteOnDocumentCreatedAsync(string javaScript)
        {
            _documentCreatedScripts.Add(javaScript);
            return Task.FromResult("script" + _documentCreatedScripts.Count);
        }

        /// <summary>Returns the JSON of a script that gave no value, as no script runs.</summary>
        public Task<string> ExecuteScriptAsync(string javaScript)
        {
            _executedScripts.Add(javaScript);
            return Task.FromResult("null");
        }
    }
}
