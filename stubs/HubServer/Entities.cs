// Hub stand-in: entities and their versions. Publishing adds a version on the entity's one
// branch; Obtain and Info read the version a reference names, or the latest.
using Google.Protobuf.WellKnownTypes;
using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.Catalog;
using Hub.Api.Mm.V1.Publish;

namespace HubServer;

public partial class HubStore
{
    private class Versions
    {
        public string BranchId { get; } = Guid.NewGuid().ToString();
        public List<ReferencedEntity> List { get; } = new();
    }

    private readonly Dictionary<string, Versions> _entities = new();

    /// <summary>
    /// Publishes the entity on top of the head's entity, or as a new entity when the head names
    /// none (an unknown id becomes the new entity's id).
    /// </summary>
    public Reference Publish(Reference head, Entity entity, string userId = null)
    {
        Reference published;
        lock (_lock)
        {
            var id = string.IsNullOrEmpty(head?.EntityId) ? Guid.NewGuid().ToString() : head.EntityId;
            if (!_entities.TryGetValue(id, out var versions))
            {
                _entities[id] = versions = new Versions();
            }
            var reference = new Reference { EntityId = id, BranchId = versions.BranchId, VersionId = Guid.NewGuid().ToString() };
            entity = entity.Clone();
            entity.Metadata ??= new EntityMetadata();
            entity.Metadata.Timestamp ??= Timestamp.FromDateTime(DateTime.UtcNow);
            versions.List.Add(new ReferencedEntity { Reference = reference, Entity = entity });
            published = reference;
        }
        var named = new Hub.Api.Mm.V1.EntityEvent.EntityEvent.Types.Entity { EntityId = published.EntityId, EntityName = entity.Metadata?.Name ?? "" };
        Notify(published.EntityId, userId, new() { VersionPublished = new() { Entity = named, Reference = published } });
        return published;
    }

    /// <summary>The version the reference names (the latest without a version id), or null.</summary>
    public ReferencedEntity Obtain(Reference reference)
    {
        lock (_lock)
        {
            if (reference == null || !_entities.TryGetValue(reference.EntityId, out var versions))
            {
                return null;
            }
            return string.IsNullOrEmpty(reference.VersionId)
                ? versions.List[^1]
                : versions.List.FirstOrDefault(v => v.Reference.VersionId == reference.VersionId);
        }
    }

    public ReferencedEntityInfo Info(Reference reference)
    {
        var found = Obtain(reference);
        if (found == null)
        {
            return null;
        }
        var entity = found.Entity;
        var info = new EntityInfo
        {
            Type = entity.Site != null ? EntityInfo.Types.Type.Site
                : entity.Workspace != null ? EntityInfo.Types.Type.Workspace
                : entity.Project != null ? EntityInfo.Types.Type.Project
                : entity.Catalog != null ? EntityInfo.Types.Type.Catalog
                : EntityInfo.Types.Type.Dataset,
            DatasetInfo = entity.Dataset?.DatasetInfo,
        };
        return new ReferencedEntityInfo { Reference = found.Reference, Info = info, Metadata = entity.Metadata };
    }

    public IEnumerable<Reference> Sites { get; private set; } = new List<Reference>();

    private void SeedTree(Seed seed)
    {
        Sites = seed.Sites.Select(site => Publish(new Reference { EntityId = site.Id }, new Entity
        {
            Metadata = Metadata(site),
            Site = new Hub.Api.Mm.V1.Site.Site { Catalogs = new() { WorkspaceCatalog = SeedCatalog(site.Workspaces, SeedWorkspace) } },
        })).ToList();
    }

    private Reference SeedWorkspace(SeedNode workspace) => Publish(new Reference { EntityId = workspace.Id }, new Entity
    {
        Metadata = Metadata(workspace),
        Workspace = new Hub.Api.Mm.V1.Project.Workspace { Catalogs = new() { ProjectCatalog = SeedCatalog(workspace.Projects, SeedProject) } },
    });

    private Reference SeedProject(SeedNode project) => Publish(new Reference { EntityId = project.Id }, new Entity
    {
        Metadata = Metadata(project),
        Project = new Hub.Api.Mm.V1.Project.Project { Catalogs = new() { FileCatalog = SeedCatalog(project.Folders, SeedFolder) } },
    });

    private Reference SeedFolder(SeedNode folder) => Publish(new Reference { EntityId = folder.Id }, new Entity
    {
        Metadata = Metadata(folder),
        Catalog = Catalog(folder.Folders, SeedFolder),
    });

    /// <summary>A catalog entity listing the children, each seeded by <paramref name="seedChild"/>.</summary>
    private Reference SeedCatalog(List<SeedNode> children, Func<SeedNode, Reference> seedChild) =>
        Publish(null, new Entity { Metadata = new EntityMetadata { Name = "Catalog" }, Catalog = Catalog(children, seedChild) });

    private static Catalog Catalog(List<SeedNode> children, Func<SeedNode, Reference> seedChild)
    {
        var catalog = new Catalog();
        catalog.Entry.AddRange(children.Select(c => new CatalogEntry { Name = c.Name, Reference = seedChild(c) }));
        return catalog;
    }

    private static EntityMetadata Metadata(SeedNode node) => new() { Name = node.Name, Description = node.Description ?? "" };
}
