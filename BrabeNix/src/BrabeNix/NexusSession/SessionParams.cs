/*
 * Holds the four identifiers that define a user's session: connection point, site, workspace and
 * project. The session counts as initialised only when all four are non-blank. Equality and
 * hashing both compare the same four strings, ordinally and case-sensitively.
 */
using Newtonsoft.Json;

namespace BrabeNix.NexusSession;

/// <summary>
/// Represents the session parameters for a user.
/// </summary>
public class SessionParams
{
    /// <summary>
    /// Gets the API connection point.
    /// </summary>
    public string ConnectionPoint { get; set; }

    /// <summary>
    /// Gets the Site ID.
    /// </summary>
    public string SiteId { get; set; }

    /// <summary>
    /// Gets the Workspace ID.
    /// </summary>
    public string WorkspaceId { get; set; }

    /// <summary>
    /// Gets the Project ID.
    /// </summary>
    public string ProjectId { get; set; }

    /// <summary>
    /// Derived from the four fields, so it is kept out of the JSON that Newtonsoft writes.
    /// </summary>
    [JsonIgnore]
    public bool IsInitialised => !string.IsNullOrWhiteSpace(ProjectId) && !string.IsNullOrWhiteSpace(ConnectionPoint) && !string.IsNullOrWhiteSpace(SiteId) && !string.IsNullOrWhiteSpace(WorkspaceId);

    public SessionParams()
    {
        // All four fields start null, so a new instance reports IsInitialised as false.
        Clear();
    }
    /// <summary>
    /// Fields are immutable strings, so the copy can be changed without affecting this instance.
    /// </summary>
    public SessionParams Clone()
    {
        return new SessionParams()
        {
            ConnectionPoint = ConnectionPoint,
            SiteId = SiteId,
            WorkspaceId = WorkspaceId,
            ProjectId = ProjectId
        };
    }

    public void Clear()
    {
        ProjectId = null;
        ConnectionPoint = null;
        SiteId = null;
        WorkspaceId = null;
    }

    public override string ToString()
    {
        return $"Connection: {ConnectionPoint}, SiteID: {this.SiteId}, Workspace: {this.WorkspaceId}, Project: {this.ProjectId}";   
    }

    public override bool Equals(object obj)
    {
        // Exact type match, so a subclass instance never equals a base instance.
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }

        SessionParams other = (SessionParams)obj;
        return ConnectionPoint == other.ConnectionPoint
            && SiteId == other.SiteId
            && WorkspaceId == other.WorkspaceId
            && ProjectId == other.ProjectId;
    }

    public override int GetHashCode()
    {
        // The tuple hash combines the same fields as Equals and accepts nulls, so equal instances
        // hash equally.
        return (ConnectionPoint, SiteId, WorkspaceId, ProjectId).GetHashCode();
    }

}
