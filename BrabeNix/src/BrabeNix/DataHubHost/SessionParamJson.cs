/*
 * Newtonsoft-mapped form of the session parameters with snake_case JSON keys, converted to and
 * from SessionParams when the host defines or reports a session.
 */
using BrabeNix.NexusSession;

namespace BrabeNix.DataHubHost;

public class SessionParamJson
{
    [Newtonsoft.Json.JsonProperty("connection_point")]
    public string ConnectionPoint { get; set; }
    [Newtonsoft.Json.JsonProperty("site_id")]
    public string SiteId { get; set; }
    [Newtonsoft.Json.JsonProperty("workspace_id")]
    public string WorkspaceId { get; set; }
    [Newtonsoft.Json.JsonProperty("project_id")]
    public string ProjectId { get; set; }

    /// <summary>
    /// Null fields become empty strings, so JSON that lacks a key still yields SessionParams with
    /// no null members.
    /// </summary>
    public SessionParams ToSessionParams()
    {
        return new()
        {
            ConnectionPoint = ConnectionPoint ?? "",
            ProjectId = ProjectId ?? "",
            SiteId = SiteId ?? "",
            WorkspaceId = WorkspaceId ?? ""
        };
    }

    /// <summary>
    /// sp must not be null because its members are read directly. Values are copied as they are, so
    /// empty strings stay empty.
    /// </summary>
    public static SessionParamJson FromSessionParams(SessionParams sp)
    {
        return new()
        {
            ConnectionPoint = sp.ConnectionPoint,
            WorkspaceId = sp.WorkspaceId,
            ProjectId = sp.ProjectId,
            SiteId = sp.SiteId
        };
    }
}
