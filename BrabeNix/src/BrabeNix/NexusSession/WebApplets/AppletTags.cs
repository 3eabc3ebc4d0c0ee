namespace BrabeNix.NexusSession.WebApplets;

/// <summary>
/// Represents the service/applet URL tags found in the dictionary of remote applet identifier-URL pairs.
/// </summary>
public static class AppletTags
{
    /// <summary>
    /// Tag representing the site ID.
    /// </summary>
    public static readonly string SiteIdTag = "{site_id}";

    /// <summary>
    /// Tag representing the workspace ID.
    /// </summary>
    public static readonly string WorkspaceIdTag = "{workspace_id}";

    /// <summary>
    /// Tag representing the project ID.
    /// </summary>
    public static readonly string ProjectIdTag = "{project_id}";
}
