using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Hub.Api.Mm.V1;

namespace BrabeNix.EntityLinks
{
    // This service is a registry of entity links between Nexus entries and project entries shared with other applets.

    public enum EntityLinkStatus
    {
        // Entity does only exist locally and the project entry does not have a link yet
        ExistsLocallyOnly,
        // Project entry has an entity link but the entity has not been downloaded yet
        ExistsRemotelyOnly,
        // Entity exists as project entry and was downloaded so exists locally
        UpToDate,
        // The Remote entity was modified
        RemotelyModified,
        // The local entity was modified
        LocallyModified,
        // Both local and remote entities were modified
        BothModified
    }

    /// <summary>
    /// Registry that maps a project path to its entity link and raises EntityLinkChanged when a
    /// link's status moves.
    /// </summary>
    public interface IEntityLinkService
    {
        /// <summary>
        /// Raised with the link's new status after one of the setters below changes it.
        /// </summary>
        event EventHandler<EntityLinkStatusChangedEventArgs> EntityLinkChanged;

        Task AddEntityLinkAsync(EntityLink entityLink);
        void Clear();
        Task RemoveAsync(string projectPath);
        EntityLink GetEntityLink(string projectPath);
        IEnumerable<EntityLink> GetEntityLinks();
        /// <summary>
        /// The setters return a bool rather than throwing, so a caller can tell whether the call
        /// went through.
        /// </summary>
        bool SetCommonVersionInfo(EntityLink entityLink, VersionInfo versionInfo);
        bool SetRemoteVersionInfo(EntityLink entityLink, VersionInfo versionInfo);
        bool SetProjectEntryObjectInfo(EntityLink entityLink, ObjectInfo objectInfo);
        /// <summary>
        /// The local and remote existence flags together with the version info decide which
        /// EntityLinkStatus the link has.
        /// </summary>
        bool SetExistingLocally(EntityLink entityLink, bool isExisting);
        bool SetExistingRemotely(EntityLink entityLink, bool isExisting);
    }
}
