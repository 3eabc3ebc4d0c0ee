/*
 * Declares the state of one hub session: site, workspace, project and connection point, set
 * through SetSessionParams, with changes signalled by SessionChanged. Applet URLs are refreshed
 * into a map by applet id that TryGetApplet and GetApplet read, and ClearAsync and StartAsync
 * drive the lifecycle.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrabeNix.NexusSession
{
    public interface ISessionService : IDisposable
    {
        event EventHandler<NexusSessionChangedEventArgs> SessionChanged;
        string SiteId { get; }
        string WorkspaceId { get; }
        string ProjectId { get; }
        string ConnectionPoint { get; }
        bool IsInitialised { get; }

        void SetSessionParams(SessionParams sessionParams);
        SessionParams SessionParams { get; }
        Task<bool> RefreshAppletsUrlsAsync(bool allowManualLogin);
        Dictionary<string, string> GetAppletsDictionary();
        bool TryGetApplet(string appletId, out string appletUrl);
        string GetApplet(string appletId);

        Task ClearAsync();
        Task StartAsync();
    }
}
