using System;

namespace BrabeNix.NexusSession;

/// <summary>
/// Event args for when the Nexus session changes.
/// </summary>
public class NexusSessionChangedEventArgs : EventArgs
{
    /// <summary>
    /// Creates a new instance of the <see cref="NexusSessionChangedEventArgs"/> class.
    /// </summary>
    /// <param name="session">The new session parameters.</param>
    public NexusSessionChangedEventArgs(SessionParams session)
    {
        // This shares the caller's instance; SessionService passes its live parameters, so a
        // handler that changes Session changes the service state.
        Session = session;
    }

    /// <summary>
    /// Gets the new session parameters.
    /// </summary>
    public SessionParams Session { get; set; }
}
