/*
 * Models the link between a local project entry and a remote versioned entity through three
 * snapshots: project ObjectInfo, remote VersionInfo and the common VersionInfo both sides last
 * agreed on. Setters cascade. Setting common pushes it to the remote and project sides when those
 * are older. Setting remote also sets common when common is empty or has the same version id.
 * Status compares version ids and last-modified times of the three. When a version or branch is
 * tracked, the version setters throw for versions from elsewhere.
 */
using Hub.Api.Mm.V1;
using Microsoft.Extensions.Logging;
using BrabeNix.CheckOuts;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Security.Policy;

namespace BrabeNix.EntityLinks
{
    public class EntityLink
    {

        /// <summary>
        /// Tracked ids are assigned before the setters so the setters validate against them.
        /// Traced: common is set, remote is null so remote is set, and that call back into common
        /// returns false on ==. The later SetRemoteVersionInfo then also returns false. The project
        /// side stays empty because IsExistingProjectEntry is false.
        /// </summary>
        public EntityLink(string projectPath, VersionInfo remoteVersionInfo, string entityId, string trackedVersionId, string trackedBranchId) : this(projectPath, remoteVersionInfo, entityId)
        {
            TrackedBranchId = trackedBranchId ?? "";
            TrackedVersionId = trackedVersionId ?? "";
            IsExistingRemoteEntity = true;
            SetCommonVersionInfo(remoteVersionInfo);
            SetRemoteVersionInfo(remoteVersionInfo);

        }

        /// <summary>
        /// Gets a fresh GUID entity id; the chained constructor stores only path and id, and the
        /// setter below records the info and marks the entry as existing locally.
        /// </summary>
        public EntityLink(string projectPath, ObjectInfo objectInfo) : this(projectPath, objectInfo, Guid.NewGuid().ToString())
        {

            SetProjectEntryObjectInfo(objectInfo);



        }



        public string TrackedBranchId { get; set; } = "";


        public string TrackedVersionId { get; set; } = "";

        public EntityLink(string projectPath, ObjectInfo objectInfo, string entityId)
        {
            EntityId = entityId;

            ProjectPath = projectPath;
        }

        public EntityLink()
        {
        }

        /// <summary>
        /// Prefers the project snapshot, then remote, then common, falling back to Unknown.
        /// </summary>
        public ObjectType ObjectType => ProjectEntryObjectInfo?.ObjectType ?? RemoteVersionInfo?.ObjectType ?? CommonVersionInfo?.ObjectType ?? ObjectType.Unknown;


        public bool IsExistingRemoteEntity { get; set; }

        public bool IsExistingProjectEntry { get; set; }


        public string ProjectPath { get; private set; }
        public string EntityId { get; set; }


        /// <summary>
        /// True whenever no version id is pinned; a pinned branch alone still counts as tracking
        /// latest.
        /// </summary>
        [NotMapped]
        public bool IsTrackingLatest => string.IsNullOrEmpty(TrackedVersionId);



        [NotMapped]
        public CheckOutInfo CheckOutInfo { get; set; }

        public Hub.Api.Mm.V1.Reference TrackedReference => new Hub.Api.Mm.V1.Reference()
        {
            EntityId = EntityId,
            BranchId = TrackedBranchId ?? "",
            VersionId = TrackedVersionId ?? ""
        };

        /// <summary>
        /// Null when the common snapshot has neither branch nor version id.
        /// </summary>
        public Hub.Api.Mm.V1.Reference CommonReference
        {
            get
            {
                if (!string.IsNullOrEmpty(CommonVersionInfo?.BranchId) || !string.IsNullOrEmpty(CommonVersionInfo?.VersionId))
                {
                    return new Hub.Api.Mm.V1.Reference()
                    {
                        EntityId = EntityId,
                        BranchId = CommonVersionInfo?.BranchId,
                        VersionId = CommonVersionInfo?.VersionId
                    };
                }
                else
                {
                    return null;
                }

            }


        }

        public ObjectInfo ProjectEntryObjectInfo { get; set; }

        /// <summary>
        /// Sets IsExistingProjectEntry even when the info is unchanged and false is returned. The
        /// comparison uses ==.
        /// </summary>
        public bool SetProjectEntryObjectInfo(ObjectInfo objectInfo)
        {
            IsExistingProjectEntry = true;
            if (ProjectEntryObjectInfo == objectInfo)
                return false;

            ProjectEntryObjectInfo = objectInfo;
            return true;
        }
        public VersionInfo CommonVersionInfo { get; set; }

        public bool SetCommonVersionInfo(VersionInfo versionInfo)
        {
            if (CommonVersionInfo == versionInfo)
                return false;

            // Both tracking checks run before any assignment, so a refused version leaves the link
            // unchanged.
            if (!string.IsNullOrEmpty(TrackedVersionId) && TrackedVersionId != versionInfo.VersionId)
                throw new InvalidOperationException($"Cannot change common version when tracking specific version");
            if (!string.IsNullOrEmpty(TrackedBranchId) && TrackedBranchId != versionInfo.BranchId)
                throw new InvalidOperationException($"Cannot change common branch when tracking specific branch");

            CommonVersionInfo = versionInfo;


            // update remote entry if needed
            if (RemoteVersionInfo == null || RemoteVersionInfo.LastModified < CommonVersionInfo?.LastModified)
            {
                SetRemoteVersionInfo(versionInfo);
            }


            // update project entry if needed
            if (IsExistingProjectEntry && (ProjectEntryObjectInfo == null || ProjectEntryObjectInfo.LastModified < CommonVersionInfo?.LastModified))
            {
                SetProjectEntryObjectInfo(versionInfo);
            }



            return true;
        }

        public VersionInfo RemoteVersionInfo { get; set; }

        public Hub.Api.Mm.V1.Reference RemoteReference
        {
            get
            {
                // A link not on the remote side yields an empty reference rather than null.
                if (!IsExistingRemoteEntity)
                    return new Hub.Api.Mm.V1.Reference();
                return new Hub.Api.Mm.V1.Reference()
                {
                    EntityId = EntityId,
                    BranchId = RemoteVersionInfo?.BranchId,
                    VersionId = RemoteVersionInfo?.VersionId
                };
            }

        }

        public bool SetExistingProjectEntry(bool isExisting)
        {
            if (IsExistingProjectEntry == isExisting)
                return false;

            IsExistingProjectEntry = isExisting;
            // Marking the entry as absent also drops its snapshot, so Status and ObjectType stop
            // using it.
            if (!isExisting)
            {
                ProjectEntryObjectInfo = null;
            }

            return true;

        }

        public bool SetExistingRemotely(bool isExisting)
        {
            if (IsExistingRemoteEntity == isExisting)
                return false;

            IsExistingRemoteEntity = isExisting;
            if (!isExisting)
            {
                RemoteVersionInfo = null;
            }

            return true;
        }

        public bool SetRemoteVersionInfo(VersionInfo versionInfo)
        {
            if (RemoteVersionInfo == versionInfo)
                return false;
            if (!string.IsNullOrEmpty(TrackedVersionId) && TrackedVersionId != versionInfo.VersionId)
                throw new InvalidOperationException($"Cannot change remote version when tracking specific version");
            if (!string.IsNullOrEmpty(TrackedBranchId) && TrackedBranchId != versionInfo.BranchId)
                throw new InvalidOperationException($"Cannot change remote branch when tracking specific branch");


            RemoteVersionInfo = versionInfo;
            // Common adopts the remote snapshot when none exists yet or when the remote carries
            // the same version id, for example refreshed metadata of the same version.
            if (CommonVersionInfo == null || CommonVersionInfo.VersionId == RemoteVersionInfo?.VersionId)
            {
                SetCommonVersionInfo(versionInfo);
            }


            return true;
        }

        public EntityLinkStatus Status
        {
            get
            {

                // Remote counts as new only when the version id differs and its timestamp is
                // later; if either timestamp is missing the comparison is false.
                var remoteIsNew = RemoteVersionInfo?.VersionId != CommonVersionInfo?.VersionId && RemoteVersionInfo?.LastModified > CommonVersionInfo?.LastModified;

                // Existence is checked first, so a link existing on neither side reports
                // ExistsLocallyOnly.
                if (!IsExistingRemoteEntity)
                    return EntityLinkStatus.ExistsLocallyOnly;
                if (!IsExistingProjectEntry)
                    return EntityLinkStatus.ExistsRemotelyOnly;



                // BothModified must be tested before the single-side cases, which would otherwise
                // match first.
                if (ProjectEntryObjectInfo?.LastModified > CommonVersionInfo?.LastModified && remoteIsNew)
                    return EntityLinkStatus.BothModified;
                if (ProjectEntryObjectInfo?.LastModified > CommonVersionInfo?.LastModified)
                    return EntityLinkStatus.LocallyModified;

                if (remoteIsNew)
                    return EntityLinkStatus.RemotelyModified;


                return EntityLinkStatus.UpToDate;
            }
        }
    }


    public static class EntityLinkExtensions
    {
        /// <summary>
        /// True for links not pinned to a version whose status is anything other than UpToDate,
        /// including local-only or locally modified.
        /// </summary>
        public static bool ShouldRefreshRemote(this EntityLink entityLink)
        {
            return entityLink.IsTrackingLatest && entityLink.Status != EntityLinkStatus.UpToDate;
        }

        public static Hub.Api.Mm.V1.Catalog.CatalogEntry ToCatalogEntry(this EntityLink entityLink)
        {
            return new Hub.Api.Mm.V1.Catalog.CatalogEntry()
            {
                Name = entityLink.ProjectEntryObjectInfo?.Name,
                Reference = entityLink.TrackedReference
            };
        }

        public static SynchronisedEntry ToSynchronisedEntry(this EntityLink entityLink)
        {
            return new SynchronisedEntry(entityLink.ProjectPath, entityLink.IsTrackingLatest, entityLink.Status.ToSynchronisedEntryStatus(), entityLink.CheckOutInfo);
        }

        public static SynchronisedEntryStatus ToSynchronisedEntryStatus(this EntityLinkStatus entityLinkStatus)
        {
            // Converts by numeric value, so the two enums must keep matching values member for
            // member.
            return (SynchronisedEntryStatus)entityLinkStatus;
        }
    }
}
