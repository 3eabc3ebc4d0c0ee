using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using BrabeNix.NexusSession.SessionPersistence;
using BrabeNix.NexusSession.WebApplets;
using BrabeNix.Discovery;

namespace BrabeNix.NexusSession;

/// <summary>
/// Service that manages the current Nexus session state and applet discovery.
/// </summary>
public class SessionService : ISessionService, IDisposable, IStartable
{
    private bool _isStarted = false;
    private readonly IAppletDiscoveryService _discoveryService;
    private readonly ISessionPersistenceService _sessionPersistenceService;
    private readonly ILogger _logger = null;

    private SessionParams _sessionParams;
    /// <summary>
    /// Keeps the applet URLs with their tags unreplaced so they can be reformatted whenever the
    /// session changes.
    /// </summary>
    private Dictionary<string, string> _rawAppletsDictionary;

    private void AssertStarted()
    {
        if (!_isStarted)
        {
            throw new InvalidOperationException("Session service not started");
        }
    }

    private Dictionary<string, string> RawAppletsDictionary
    {
        get => _rawAppletsDictionary;
        set
        {
            // Equals here is reference equality, so only reassigning the same instance is skipped.
            if (_rawAppletsDictionary != null && _rawAppletsDictionary.Equals(value))
            {
                return;
            }
            _rawAppletsDictionary = value;
            // Formatting uses whatever _sessionParams holds at this moment, so StartAsync assigns
            // the parameters before the applets.
            FormattedAppletsDictionary = FormatDictionary(_rawAppletsDictionary, _sessionParams);

            // Fire-and-forget save; its failures are not observed and it can overlap with other
            // saves.
            Task.Run(() => PersistAsync());
        }
    }

    /// <summary>
    /// Gets the dictionary of formatted applets with URLs populated.
    /// </summary>
    public Dictionary<string, string> FormattedAppletsDictionary { get; private set; }

    public SessionParams SessionParams
    {
        get
        {
            AssertStarted();
            // A copy is returned, so callers cannot change the session without going through
            // SetSessionParams.
            return _sessionParams.Clone();
        }

        private set
        {
            AssertStarted();
            // Value equality: setting identical parameters raises no event and writes nothing to
            // storage.
            if (_sessionParams.Equals(value))
            {
                return;
            }
            _sessionParams = value;
            FormattedAppletsDictionary = FormatDictionary(RawAppletsDictionary, _sessionParams);

            // Handlers receive the service's own instance, not a copy.
            OnSessionChanged(new NexusSessionChangedEventArgs(_sessionParams));
            // Blocks the calling thread until the save finishes.
            Task.Run(() => PersistAsync()).Wait();
        }
    }

    public string SiteId => _sessionParams?.SiteId;
    public string WorkspaceId => _sessionParams?.WorkspaceId;
    public string ProjectId => _sessionParams?.ProjectId;
    public string ConnectionPoint => _sessionParams?.ConnectionPoint;
    /// <summary>
    /// Reads through the SessionParams getter, which throws if the service is not started;
    /// _isStarted is checked first, so that getter is only reached once started.
    /// </summary>
    public bool IsInitialised => this._isStarted && SessionParams.IsInitialised;

    /// <summary>
    /// Occurs when the Nexus session changes.
    /// </summary>
    public event EventHandler<NexusSessionChangedEventArgs> SessionChanged;

    protected virtual void OnSessionChanged(NexusSessionChangedEventArgs e)
    {
        SessionChanged?.Invoke(this, e);
    }

    public SessionService(IAppletDiscoveryService discoveryService, ISessionPersistenceService sessionPersistenceService, ILogger logger = null)
    {
        _discoveryService = discoveryService;
        _sessionPersistenceService = sessionPersistenceService;
        _logger = logger;

    }

    public async Task StartAsync()
    {
        var persistedSession = await _sessionPersistenceService.LoadAsync();
        if (persistedSession != null)
        {
            // A file whose sessionsParams is null starts with empty parameters.
            _sessionParams = persistedSession.sessionsParams ?? new SessionParams();
            RawAppletsDictionary = persistedSession.Applets;
        }
        else
        {
            _sessionParams = new SessionParams();
            RawAppletsDictionary = new Dictionary<string, string>();
        }

        // A failed discovery is logged and returns false, and start still completes with the
        // persisted or empty applets.
        await GetAppletsAsync(false);


        // Set only after loading and discovery, so the SessionChanged event below fires once the
        // service is usable.
        _isStarted = true;

        OnSessionChanged(new NexusSessionChangedEventArgs(_sessionParams));
    }

    private async Task PersistAsync()
    {
        await _sessionPersistenceService.SaveAsync(new PersistedSession()
        {
            sessionsParams = _sessionParams,
            Applets = RawAppletsDictionary
        });
    }

    /// <summary>
    /// Manually triggers a discovery for remote Nexus applets.
    /// </summary>
    /// <param name="allowManualLogin">Whether to allow manual login if needed.</param>
    /// <returns>A task that returns true if applets were successfully retrieved; otherwise false.</returns>
    public Task<bool> RefreshAppletsUrlsAsync(bool allowManualLogin)
    {
        AssertStarted();
        return this.GetAppletsAsync(allowManualLogin);
    }

    /// <summary>
    /// Disposes the service and releases resources.
    /// </summary>
    public void Dispose()
    {
        _isStarted = false;
        // Saves synchronously on dispose; _isStarted is cleared first, so accessors throw while
        // the save is running.
        Task a = Task.Run(() => PersistAsync());
        Task.WaitAll(a);

    }

    public async Task ClearAsync()
    {
        // Clears the live instance in place, so the equality shortcut in the setter is bypassed
        // and the formatted applets are recomputed here.
        _sessionParams.Clear();
        FormattedAppletsDictionary = FormatDictionary(RawAppletsDictionary, _sessionParams);
        await PersistAsync();
        OnSessionChanged(new NexusSessionChangedEventArgs(_sessionParams));
    }

    public void SetSessionParams(SessionParams sessionParams)
    {
        // Cloned so that the caller keeps no reference to the stored state; a null argument throws
        // NullReferenceException here.
        SessionParams = sessionParams.Clone();
    }

    /// <summary>
    /// Gets the dictionary of formatted applets with URLs populated.
    /// </summary>
    /// <returns>Dictionary of applet names to formatted URLs.</returns>
    /// <exception cref="InvalidOperationException">Thrown when the service is not started.</exception>
    public Dictionary<string, string> GetAppletsDictionary()
    {
        AssertStarted();
        return FormattedAppletsDictionary;
    }

    /// <summary>
    /// Gets a specific applet by ID.
    /// </summary>
    /// <param name="appletId">The applet ID to look up.</param>
    /// <returns>The formatted applet URL if found; otherwise null.</returns>
    /// <exception cref="InvalidOperationException">Thrown when the service is not started.</exception>
    public string GetApplet(string appletId)
    {
        AssertStarted();
        return FormattedAppletsDictionary.TryGetValue(appletId, out var url) ? url : null;
    }

    /// <summary>
    /// Tries to get a specific applet by ID.
    /// </summary>
    /// <param name="appletId">The applet ID to look up.</param>
    /// <param name="appletUrl">The formatted applet URL if found.</param>
    /// <returns>True if the applet was found; otherwise false.</returns>
    /// <exception cref="InvalidOperationException">Thrown when the service is not started.</exception>
    public bool TryGetApplet(string appletId, out string appletUrl)
    {
        AssertStarted();
        return FormattedAppletsDictionary.TryGetValue(appletId, out appletUrl);
    }


    /// <summary>
    /// Gets the dictionary of remote applet identifier-URL pairs populated with the current session parameters.
    /// </summary>
    /// <returns>A task that returns <c>true</c> if successful; otherwise <c>false</c>.</returns>
    private async Task<bool> GetAppletsAsync(bool allowManualLogin)
    {
        try
        {
            // Get the dictionary of remote applet identifier-URL pairs

            
                var rawApplets = await _discoveryService.DiscoverAppletsAsync(allowManualLogin);

                // Populate remote applets dictionary with session parameters and update raw dictionary
                if (rawApplets != null && rawApplets.Any())
                {
                    RawAppletsDictionary = rawApplets;
                }

                return true;
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "Error fetching applets");
            return false;
        }
    }


    private Dictionary<string, string> FormatDictionary(Dictionary<string, string> rawDictionary, SessionParams sessionParams)
    {
        if (rawDictionary == null)
        {
            return new();
        }
        // A null ID replaces its tag with an empty string, for example ".../{site_id}/x" becomes
        // ".../x" before a site is set. A null URL value throws.
        var formatedApplets = rawDictionary.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Replace(AppletTags.SiteIdTag, sessionParams?.SiteId).Replace(AppletTags.ProjectIdTag, sessionParams?.ProjectId).Replace(AppletTags.WorkspaceIdTag, sessionParams?.WorkspaceId));
        return formatedApplets;
    }
}
