/*
 * Carries a link whose state changed and its prior status; the services shown pass null when the
 * link was just added.
 */
using System;

namespace BrabeNix.EntityLinks
{
    public class EntityLinkStatusChangedEventArgs : EventArgs
    {
        public EntityLinkStatusChangedEventArgs(EntityLink entityLink, EntityLinkStatus? previousStatus)
        {
            EntityLink = entityLink;
            PreviousStatus = previousStatus;
        }

        public EntityLink EntityLink { get; }
        public EntityLinkStatus? PreviousStatus { get; }
    }
}
