// Shows the hub's homepage applet in a Windows Forms window, as a host application does:
// registers the SDK with the sign-in stand-in and a configuration folder holding a persisted
// session, starts its services and opens the applet. Usage: AppletHostExample [configuration folder]
using BrabeNix;
using BrabeNix.Authentication;
using BrabeNix.Authentication.StandIn;
using BrabeNix.DependencyInjection;
using BrabeNix.Discovery;
using BrabeNix.EntityLinks;
using BrabeNix.FileStorage;
using BrabeNix.ProjectContent;
using Microsoft.Extensions.DependencyInjection;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        // With no argument the folder is "configuration" beside the executable; GetFullPath
        // resolves a relative argument against the current directory.
        var configFolder = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "configuration"));
        // The data and temp folders of the storage configuration sit under this fixed subfolder of
        // the system temp path.
        var workFolder = Path.Combine(Path.GetTempPath(), "AppletHostExample");
        var authentication = new StandInAuthenticationService(new StandInAuthenticationSettings { UserId = "example-user", Username = "Example User" });

        var services = new ServiceCollection();
        services.AddSingleton<IAuthenticationService>(authentication);
        services.UseBrabeNix()
            .WithEnvironment(NexusEnvironment.Local)
            .WithStorageConfiguration(new StorageConfiguration(configFolder, Path.Combine(workFolder, "data"), Path.Combine(workFolder, "temp")))
            .WithEntityLinkService(new InMemoryEntityLinkService());
        // The SQLite link store (WithSqliteProjectContentService) does not run under Mono (README).
        services.AddSingleton<IProjectContentService, ProjectContentService>();

        using (var provider = services.BuildServiceProvider())
        {
            // Installing the Windows Forms context first makes the awaits in OpenHomepageAsync,
            // and the continuation below, resume on this UI thread once Application.Run pumps
            // messages.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            OpenHomepageAsync(provider, authentication).ContinueWith(opened =>
            {
                if (opened.IsFaulted) Console.WriteLine(opened.Exception.InnerException);
                // A fault or a null form ends the message loop at once; otherwise the loop runs
                // until the form's FormClosed handler ends it.
                if (opened.IsFaulted || opened.Result == null) Application.ExitThread();
            }, TaskScheduler.FromCurrentSynchronizationContext());
            // No main form is passed, so only Application.ExitThread ends this loop, after which
            // the provider is disposed.
            Application.Run();
        }
    }

    /// <summary>
    /// Authentication is started and signed in before the SDK's startable services start; the
    /// applet is opened only after all of them have started.
    /// </summary>
    static async Task<Form> OpenHomepageAsync(IServiceProvider provider, IAuthenticationService authentication)
    {
        await authentication.StartAsync();
        await authentication.LoginAsync();
        foreach (var startable in provider.GetServices<IStartable>())
        {
            await startable.StartAsync();
        }

        var appletHost = new BrabeNix.Winforms.WebAppletHost.WebAppletHost(provider.GetRequiredService<IBrabeNixService>(), authentication);
        var form = await appletHost.OpenWebFormAsync("homepage");
        if (form != null)
        {
            Console.WriteLine("Opened the homepage applet; close its window to end.");
            // Closing the applet window is the normal way the program ends.
            form.FormClosed += (sender, e) => Application.ExitThread();
        }
        return form;
    }
}
