/*
 * Checks how WebAppletHost opens applets as windows or embedded controls, and each test runs on
 * the shared UI thread through Ui.Run. The tests cover how URLs are filled from the persisted
 * session and how each browser is bound to the data hub. They also check which session events
 * close applets, how an entity filter applies only to applets opened after it is set, and what the
 * user sees when no applet URL exists.
 */
using BrabeNix.DataHubHost;
using static BrabeNix.Winforms.Tests.Ui;

namespace BrabeNix.Winforms.Tests
{
    public class WebAppletHostTests
    {
        /// <summary>
        /// An empty subclass lets the generic overload be checked for creating the requested form
        /// type.
        /// </summary>
        private class AppletWindow : NexusForm { }

        [Fact]
        public Task OpensAppletWindowBoundToTheDataHub() => Run(async () =>
        {
            using (var host = await Host.StartAsync())
            using (var applets = new WebAppletHost.WebAppletHost(host.Nexus, host.Auth))
            {
                var form = await applets.OpenWebFormAsync("homepage");
                Assert.True(form.Visible);
                var browser = Browser(form);
                // The {project_id} placeholder of the homepage template is replaced by
                // Host.ProjectId.
                Assert.Equal("https://localhost/applets/home/" + Host.ProjectId, browser.Source.ToString());
                var dataHub = DataHub(form);
                // The data hub's shim must be the one and only script added for document creation.
                Assert.Equal(new[] { await dataHub.GetJavascriptShim() }, browser.CoreWebView2.DocumentCreatedScripts);
                // The session JSON exposes the project under the snake_case key project_id.
                Assert.Contains("\"project_id\":\"" + Host.ProjectId + "\"", await dataHub.GetDefinedSessionAsync());

                var window = await applets.OpenWebFormAsync<AppletWindow>("projects");
                Assert.IsType<AppletWindow>(window);
                // The {site_id} placeholder is filled from the persisted session's SiteId,
                // "site1".
                Assert.Equal("https://localhost/applets/projects/site1", Browser(window).Source.ToString());
            }
        });

        [Fact]
        public Task EmbedsAppletAsControlAndRunsScript() => Run(async () =>
        {
            using (var host = await Host.StartAsync())
            using (var applets = new WebAppletHost.WebAppletHost(host.Nexus, host.Auth))
            {
                var control = (NexusControl)await applets.CreateUserControlAsync("projects");
                Assert.Equal("https://localhost/applets/projects/site1", Browser(control).Source.ToString());
                Assert.NotNull(DataHub(control));
                // ExecuteScriptAsync returns the script result as text, here "null". The browser's
                // ExecutedScripts must record exactly the one script run.
                Assert.Equal("null", await control.ExecuteScriptAsync("document.title"));
                Assert.Equal(new[] { "document.title" }, Browser(control).CoreWebView2.ExecutedScripts);
            }
        });

        [Fact]
        public Task ClosesWindowsWhenSessionEnds() => Run(async () =>
        {
            using (var host = await Host.StartAsync())
            {
                // No using here, because the test disposes the applet host itself at the end to
                // check that disposal closes windows.
                var applets = new WebAppletHost.WebAppletHost(host.Nexus, host.Auth);
                var closed = new List<AppletClosedArgs>();
                applets.AppletClosed += closed.Add;

                var form = await applets.OpenWebFormAsync("homepage");
                // Closing from the applet side disposes the form before the call returns and
                // raises exactly one AppletClosed whose Success is true.
                await DataHub(form).CloseWebAppAsync(true);
                Assert.True(form.IsDisposed);
                Assert.True(Assert.Single(closed).Success);

                form = await applets.OpenWebFormAsync("homepage");
                // Signing out disposes the open form before LogoutAsync returns, so no polling is
                // needed.
                await host.Auth.LogoutAsync();
                Assert.True(form.IsDisposed);

                // Signing in again makes the SDK reconnect; with no hub here it reports no connection.
                form = await applets.OpenWebFormAsync("homepage");
                await host.Auth.LoginAsync();
                // Unlike logout, this close happens after LoginAsync returns, so the test polls
                // with Until.
                await Until(() => form.IsDisposed);

                form = await applets.OpenWebFormAsync("homepage");
                // Unlinking the project also closes open applets asynchronously.
                await host.Nexus.UnlinkProjectAsync();
                await Until(() => form.IsDisposed);

                form = await applets.OpenWebFormAsync("homepage");
                // Disposing the applet host closes windows still open at that moment.
                applets.Dispose();
                Assert.True(form.IsDisposed);
            }
        });

        [Fact]
        public Task EntityFilterReachesAppletsOpenedAfterIt() => Run(async () =>
        {
            using (var host = await Host.StartAsync())
            using (var applets = new WebAppletHost.WebAppletHost(host.Nexus, host.Auth))
            {
                // This form is opened before the filter is set. Its data hub answers true, and it
                // never calls the filter.
                var before = await applets.OpenWebFormAsync("homepage");
                var filtered = new List<Hub.Api.Mm.V1.Publish.Entity>();
                // The filter records each entity it sees and hides all of them. A count of two
                // proves it ran for the later form and control but not for the earlier form.
                applets.FilterEntitiesFunc = entity => { filtered.Add(entity); return Task.FromResult(false); };
                var form = await applets.OpenWebFormAsync("homepage");
                var control = await applets.CreateUserControlAsync("homepage");

                Assert.True(await DataHub(before).ShouldShowEntityAsync("{}"));
                Assert.False(await DataHub(form).ShouldShowEntityAsync("{}"));
                Assert.False(await DataHub(control).ShouldShowEntityAsync("{}"));
                Assert.Equal(2, filtered.Count);
            }
        });

        [Fact]
        public Task TellsUserWhenNoAppletCanBeFound() => Run(async () =>
        {
            using (var host = await Host.StartAsync(withApplets: false))
            using (var applets = new WebAppletHost.WebAppletHost(host.Nexus, host.Auth))
            {
                // The count proves that neither failed open call leaves a form behind.
                var openForms = Application.OpenForms.Count;
                // The box watcher starts before the open call, because the modal box blocks that
                // call until a button is pressed. The expected text is the caption, ": ", then the
                // message.
                var message = CloseMessageBox();
                Assert.Null(await applets.OpenWebFormAsync("homepage"));
                Assert.Equal("Nexus: Unable to open applet, are you connected?", await message);

                message = CloseMessageBox();
                Assert.Null(await applets.CreateUserControlAsync("homepage"));
                Assert.Equal("Nexus: Unable to open applet, are you connected?", await message);
                Assert.Equal(openForms, Application.OpenForms.Count);
            }
        });
    }
}
