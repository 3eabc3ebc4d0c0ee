using System.Reflection;
using BrabeNix;
using BrabeNix.Authentication.StandIn;
using BrabeNix.DataHubHost;
using BrabeNix.DependencyInjection;
using BrabeNix.Discovery;
using BrabeNix.EntityLinks;
using BrabeNix.FileStorage;
using BrabeNix.ProjectContent;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;

namespace BrabeNix.Winforms.Tests
{
    /// <summary>
    /// Every member is static, so all tests in the process share the single UI thread created
    /// through the Lazy field.
    /// </summary>
    static class Ui
    {
        /// <summary>One Windows Forms UI thread for every test, as a host application has.</summary>
        private static readonly Lazy<SynchronizationContext> UiThread = new Lazy<SynchronizationContext>(() =>
        {
            var ready = new TaskCompletionSource<SynchronizationContext>();
            // The TaskCompletionSource hands the new thread's context back to the Lazy factory,
            // and Result blocks the factory until the thread has installed it.
            var thread = new Thread(() =>
            {
                var context = new WindowsFormsSynchronizationContext();
                SynchronizationContext.SetSynchronizationContext(context);
                // The result must be set before Application.Run, because Run blocks for the
                // thread's whole life and the factory would otherwise never return.
                ready.SetResult(context);
                Application.Run();
            }) { IsBackground = true };
            // WinForms controls such as WebView2 need a single-threaded apartment. The thread is a
            // background thread, so its endless loop does not keep the test process alive.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return ready.Task.Result;
        });

        /// <summary>Runs a test on the UI thread, where a host's code runs.</summary>
        public static Task Run(Func<Task> body)
        {
            var done = new TaskCompletionSource<bool>();
            // Post queues the body on the message loop instead of running it inline. Its failure
            // then reaches the caller only through the done task.
            UiThread.Value.Post(async _ =>
            {
                // With the context set inside the callback, every await in the body resumes on the
                // UI thread rather than the thread pool.
                SynchronizationContext.SetSynchronizationContext(UiThread.Value);
                // Any exception from the body, synchronous or awaited, ends up in done.Task, so
                // xUnit reports it as a test failure.
                try { await body(); done.SetResult(true); }
                catch (Exception e) { done.SetException(e); }
            }, null);
            return done.Task;
        }

        public static async Task Until(Func<bool> condition)
        {
            // Polls at most 500 times with 20 ms gaps, about ten seconds. It then asserts once
            // more, so a timeout fails as an assertion rather than passing silently.
            for (var i = 0; i < 500 && !condition(); i++) await Task.Delay(20);
            Assert.True(condition());
        }

        /// <summary>Waits for a message box, reads its caption and text (Mono keeps the shown text in
        /// msgbox_text) and presses its button, as a user would.</summary>
        public static Task<string> CloseMessageBox() => Task.Run(async () =>
        {
            // The poll runs on a thread-pool thread because the modal box blocks the UI thread
            // that opened it. It gives up after about ten seconds and returns null.
            for (var i = 0; i < 500; i++)
            {
                await Task.Delay(20);
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (box == null) continue;
                // The text is the caption, ": ", then the private field's value. If the field is
                // absent, the null-conditional leaves only the caption and separator.
                var text = box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box);
                // The click is marshalled to the box's own thread with Invoke. First() picks the
                // box's first button and throws if it has none.
                box.Invoke((MethodInvoker)(() => box.Controls.OfType<Button>().First().PerformClick()));
                return text;
            }
            return null;
        });

        /// <summary>
        /// Single throws unless the control holds exactly one WebView2 among its direct children.
        /// </summary>
        public static WebView2 Browser(Control control) => control.Controls.OfType<WebView2>().Single();

        /// <summary>
        /// Reads the host object the applet host registered under "datahub" and casts it to the
        /// bridge interface the tests call.
        /// </summary>
        public static IDataHubHost DataHub(Control control) => (IDataHubHost)Browser(control).CoreWebView2.HostObjects["datahub"];
    }

    /// <summary>The SDK as a host registers it, with the sign-in stand-in and a persisted session.</summary>
    sealed class Host : IDisposable
    {
        /// <summary>
        /// The fixed project id is written into the persisted session, and tests expect it
        /// substituted into applet URLs.
        /// </summary>
        public const string ProjectId = "3f1c1a52-52a1-4f0c-9b53-1c0e1d6a0c11";
        /// <summary>
        /// Each Host gets its own GUID-named folder, so config, data and temp files never collide
        /// between tests.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "winforms-tests-" + Guid.NewGuid().ToString("N"));
        private ServiceProvider _provider;

        public StandInAuthenticationService Auth { get; } = new StandInAuthenticationService(new StandInAuthenticationSettings { UserId = "u1", Username = "tester" });
        public IBrabeNixService Nexus => _provider.GetRequiredService<IBrabeNixService>();

        public static async Task<Host> StartAsync(bool withApplets = true)
        {
            var host = new Host();
            Directory.CreateDirectory(Path.Combine(host._dir, "config"));
            // The URL templates carry {project_id} and {site_id} placeholders. Passing false
            // writes an empty applet map, so no applet URL can be resolved.
            var applets = withApplets ? new Dictionary<string, string>
            {
                ["homepage"] = "https://localhost/applets/home/{project_id}",
                ["projects"] = "https://localhost/applets/projects/{site_id}",
            } : new Dictionary<string, string>();
            File.WriteAllText(Path.Combine(host._dir, "config", "persistedSession.json"), JsonConvert.SerializeObject(new
            {
                sessionsParams = new { ConnectionPoint = "https://localhost:1", SiteId = "site1", WorkspaceId = "ws1", ProjectId },
                Applets = applets,
            }));
            var services = new ServiceCollection();
            services.AddSingleton<Authentication.IAuthenticationService>(host.Auth);
            services.UseBrabeNix()
                .WithEnvironment(NexusEnvironment.Local)
                .WithStorageConfiguration(new StorageConfiguration(Path.Combine(host._dir, "config"), Path.Combine(host._dir, "data"), Path.Combine(host._dir, "temp")))
                .WithEntityLinkService(new InMemoryEntityLinkService());
            services.AddSingleton<IProjectContentService, ProjectContentService>();
            host._provider = services.BuildServiceProvider();
            // Sign-in completes before any IStartable service is started.
            await host.Auth.StartAsync();
            await host.Auth.LoginAsync();
            foreach (var startable in host._provider.GetServices<IStartable>()) await startable.StartAsync();
            return host;
        }

        public void Dispose()
        {
            _provider.Dispose();
            // An IOException, for example from a file still held open, is swallowed so cleanup
            // cannot fail a test.
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }
    }
}
