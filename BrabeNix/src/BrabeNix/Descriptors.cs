/*
 * Immutable value types for hub objects that navigation calls return. NexusObjectDescriptor holds
 * the identity and version fields every kind shares, and each subclass only fixes the kind through
 * its type, so callers tell kinds apart by type checks rather than by a field. Catalog entries and
 * folder contents describe what a folder lists, and NexusObjectDescriptorsResponse gathers
 * described objects into one list per kind.
 */
using System;
using System.Collections.Generic;

namespace BrabeNix
{
    /// <summary>
    /// A hub object as the navigation calls return it: entity id, name, description and the
    /// version and branch it was read at.
    /// </summary>
    public abstract class NexusObjectDescriptor
    {
        /// <summary>
        /// VersionId and BranchId default to null, meaning the descriptor carries no version or
        /// branch; no argument is checked here, so name and description may also be null.
        /// </summary>
        protected NexusObjectDescriptor(Guid id, string name, string description, string versionId = null, string branchId = null)
        {
            Id = id;
            Name = name;
            Description = description;
            VersionId = versionId;
            BranchId = branchId;
        }

        /// <summary>
        /// The string id goes through Guid.Parse, so a null id throws ArgumentNullException and
        /// text that is not a GUID throws FormatException before any property is set.
        /// </summary>
        protected NexusObjectDescriptor(string id, string name, string description, string versionId = null, string branchId = null)
            : this(Guid.Parse(id), name, description, versionId, branchId)
        {
        }

        public Guid Id { get; }
        public string Name { get; }
        public string Description { get; }
        public string VersionId { get; }
        public string BranchId { get; }
    }

    public class TenancyDescriptor : NexusObjectDescriptor
    {
        /// <summary>
        /// Only tenancies can be built from a Guid directly; every other kind in this file takes
        /// its id as a string and so always passes through Guid.Parse.
        /// </summary>
        public TenancyDescriptor(Guid id, string name, string description, string versionId = null, string branchId = null) : base(id, name, description, versionId, branchId) { }
        public TenancyDescriptor(string id, string name, string description, string versionId = null, string branchId = null) : base(id, name, description, versionId, branchId) { }
    }

    public class WorkspaceDescriptor : NexusObjectDescriptor
    {
        public WorkspaceDescriptor(string id, string name, string description, string versionId = null, string branchId = null) : base(id, name, description, versionId, branchId) { }
    }

    public class ProjectDescriptor : NexusObjectDescriptor
    {
        public ProjectDescriptor(string id, string name, string description, string versionId = null, string branchId = null) : base(id, name, description, versionId, branchId) { }
    }

    public class NexusFolderDescriptor : NexusObjectDescriptor
    {
        public NexusFolderDescriptor(string id, string name, string description, string versionId = null, string branchId = null) : base(id, name, description, versionId, branchId) { }
    }

    public class NexusFileDescriptor : NexusObjectDescriptor
    {
        public NexusFileDescriptor(string id, string name, string description, string versionId = null, string branchId = null) : base(id, name, description, versionId, branchId) { }
    }

    public class NexusWireFrameDescriptor : NexusObjectDescriptor
    {
        public NexusWireFrameDescriptor(string id, string name, string description, string versionId = null, string branchId = null) : base(id, name, description, versionId, branchId) { }
    }

    public class NexusDrillHoleCollectionDescriptor : NexusObjectDescriptor
    {
        public NexusDrillHoleCollectionDescriptor(string id, string name, string description, string versionId = null, string branchId = null) : base(id, name, description, versionId, branchId) { }
    }

    public class NexusAppSpecificObjectDescriptor : NexusObjectDescriptor
    {
        public NexusAppSpecificObjectDescriptor(string id, string name, string description, string versionId = null, string branchId = null) : base(id, name, description, versionId, branchId) { }
    }

    /// <summary>
    /// One entry of a folder's catalog: the entity it references and its name in the folder.
    /// </summary>
    public class CatalogEntryDescriptor
    {
        /// <summary>
        /// EntityId stays a string and is never parsed, unlike the Guid Id of
        /// NexusObjectDescriptor, so an entry holds whatever text the catalog gave.
        /// </summary>
        public CatalogEntryDescriptor(string entityId, string name)
        {
            EntityId = entityId;
            Name = name;
        }

        public string EntityId { get; }
        public string Name { get; }
    }

    public class FolderContent
    {
        /// <summary>
        /// Entries keeps the sequence passed in as it is, so a lazily evaluated sequence is
        /// enumerated again each time Entries is read.
        /// </summary>
        public FolderContent(Guid folderId, string name, IEnumerable<CatalogEntryDescriptor> entries)
        {
            FolderId = folderId;
            Name = name;
            Entries = entries;
        }

        public Guid FolderId { get; }
        public string Name { get; }
        public IEnumerable<CatalogEntryDescriptor> Entries { get; }
    }

    /// <summary>
    /// Described objects sorted by kind; AddContent puts each descriptor in its list.
    /// </summary>
    public class NexusObjectDescriptorsResponse
    {
        /// <summary>
        /// Each list is created with the response and has no setter, so it is never null and
        /// callers fill it with Add rather than replacing it.
        /// </summary>
        public List<NexusFolderDescriptor> Folders { get; } = new List<NexusFolderDescriptor>();
        public List<NexusFileDescriptor> Files { get; } = new List<NexusFileDescriptor>();
        public List<NexusDrillHoleCollectionDescriptor> DrillHolecollections { get; } = new List<NexusDrillHoleCollectionDescriptor>();
        public List<NexusWireFrameDescriptor> WireFrames { get; } = new List<NexusWireFrameDescriptor>();
        public List<NexusAppSpecificObjectDescriptor> AppSpecificObjects { get; } = new List<NexusAppSpecificObjectDescriptor>();
    }
}
