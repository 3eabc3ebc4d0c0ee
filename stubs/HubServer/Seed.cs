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
    /// <summary>TenantAdmin, TenantUser (the default) or TenantGuest.</summary>
    public string Role { get; set; } = "TenantUser";
    /// <summary>The privileges (Read, Write, Delete, Manage) the user holds on objects.</summary>
    public List<SeedGrant> Grants { get; set; } = new();
}

public class SeedGrant
{
    public string Object { get; set; }
    public string Privilege { get; set; }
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
