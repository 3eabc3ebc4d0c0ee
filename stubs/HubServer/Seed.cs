// Hub stand-in: the seed file's shape (users and the site / workspace / project / folder tree).
namespace HubServer;

public class Seed
{
    public List<SeedUser> Users { get; set; } = new();
    public List<SeedNode> Sites { get; set; } = new();
}

public class SeedUser
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Email { get; set; }
    public string Role { get; set; }
    public List<SeedPermission> Permissions { get; set; } = new();
}

/// <summary>A site, workspace, project or folder; children sit in the list of the next kind.</summary>
public class SeedNode
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public List<SeedNode> Workspaces { get; set; } = new();
    public List<SeedNode> Projects { get; set; } = new();
    public List<SeedNode> Folders { get; set; } = new();
}
