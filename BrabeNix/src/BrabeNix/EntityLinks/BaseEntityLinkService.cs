/*
 * Base for entity link stores. Each public setter wraps the matching EntityLink mutator in a
 * delegate and hands it to the subclass's ProcessUpdate, which decides whether to raise
 * EntityLinkChanged and whether to persist. Each setter returns whatever ProcessUpdate returns.
 */
using System;

namespace BrabeNix.EntityLinks
{
    public abstract class BaseEntityLinkService
    {

        public event EventHandler<EntityLinkStatusChangedEventArgs> EntityLinkChanged;
        


        /// <summary>
        /// Virtual and protected so subclasses raise the event; handlers receive the service as
        /// sender.
        /// </summary>
        protected virtual void OnEntityLinkChanged(EntityLinkStatusChangedEventArgs e)
        {
            EntityLinkChanged?.Invoke(this, e);
        }

        public bool SetCommonVersionInfo(EntityLink entityLink, VersionInfo versionInfo)
        {
            return ProcessUpdate(entityLink, () => entityLink.SetCommonVersionInfo(versionInfo));
        }




        public bool SetRemoteVersionInfo(EntityLink entityLink, VersionInfo versionInfo)
        {
            return ProcessUpdate(entityLink, () => entityLink.SetRemoteVersionInfo(versionInfo));
        }

        public bool SetExistingLocally(EntityLink entityLink, bool isExisting)
        {
            return ProcessUpdate(entityLink, () => entityLink.SetExistingProjectEntry(isExisting));
        }

        public bool SetExistingRemotely(EntityLink entityLink, bool isExisting)
        {
            return ProcessUpdate(entityLink, () => entityLink.SetExistingRemotely(isExisting));
        }

        public bool SetProjectEntryObjectInfo(EntityLink entityLink, ObjectInfo objectInfo)
        {
            return ProcessUpdate(entityLink, () => entityLink.SetProjectEntryObjectInfo(objectInfo));
        }
        /// <summary>
        /// The delegate returns true only when the link actually changed; both subclasses read the
        /// status before calling it so the event can report the prior status.
        /// </summary>
        protected abstract bool ProcessUpdate(EntityLink entityLink, Func<bool> UpdateFunction);
    }
}
