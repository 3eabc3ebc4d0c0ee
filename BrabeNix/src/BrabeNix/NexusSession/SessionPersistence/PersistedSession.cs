/*
 * Shape of the saved JSON: session parameters and the raw applet map, both non-null by default.
 */
using System.Collections.Generic;

namespace BrabeNix.NexusSession.SessionPersistence
{
    public class PersistedSession
    {
        public SessionParams sessionsParams { get; set; } = new();
        public Dictionary<string, string> Applets { get; set; } = new Dictionary<string, string>();
    }
}
