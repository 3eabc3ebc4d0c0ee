/*
 * Immutable payloads for push notification events. NexusEntity and NexusEventMetadata describe
 * which hub entity was touched, by whom and when, and each EventArgs subclass carries one event
 * kind. Check-out and check-in events name several entities with a comment, a published version
 * names one entity with its version and branch, and heartbeat and connection-closed events carry
 * only timestamps.
 */
using System;
using System.Collections.Generic;

namespace BrabeNix.PushNotifications
{
    /// <summary>
    /// A hub entity named in a push notification.
    /// </summary>
    public class NexusEntity
    {
        /// <summary>
        /// Name is stored as given; Id alone identifies the entity.
        /// </summary>
        public NexusEntity(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; }
        public string Name { get; }
    }

    /// <summary>
    /// When the event happened on the hub and which user caused it.
    /// </summary>
    public class NexusEventMetadata
    {
        public NexusEventMetadata(DateTimeOffset timestamp, Guid userId)
        {
            Timestamp = timestamp;
            UserId = userId;
        }

        public DateTimeOffset Timestamp { get; }
        public Guid UserId { get; }
    }

    public class HeartBeatEventArgs : EventArgs
    {
        /// <summary>
        /// Both timestamps are stored as given and nothing checks their order, so the difference
        /// between them may come out negative.
        /// </summary>
        public HeartBeatEventArgs(DateTimeOffset serverTimestamp, DateTimeOffset receivedTimestamp)
        {
            ServerTimestamp = serverTimestamp;
            ReceivedTimestamp = receivedTimestamp;
        }

        public DateTimeOffset ServerTimestamp { get; }
        public DateTimeOffset ReceivedTimestamp { get; }
    }

    public class EntityVersionPublishedEventArgs : EventArgs
    {
        /// <summary>
        /// VersionId and BranchId are Guids here, while NexusObjectDescriptor keeps them as
        /// strings, so comparing the two needs a conversion.
        /// </summary>
        public EntityVersionPublishedEventArgs(NexusEventMetadata metadata, NexusEntity entity, Guid versionId, Guid branchId)
        {
            Metadata = metadata;
            Entity = entity;
            VersionId = versionId;
            BranchId = branchId;
        }

        public NexusEventMetadata Metadata { get; }
        public NexusEntity Entity { get; }
        public Guid VersionId { get; }
        /// <summary>
        /// Guid.Empty when the hub sent no branch.
        /// </summary>
        public Guid BranchId { get; }
    }

    public class ObjectsCheckedOutEventArgs : EventArgs
    {
        /// <summary>
        /// Entities is kept as the list passed in, so whoever built the list and any handler share
        /// one instance.
        /// </summary>
        public ObjectsCheckedOutEventArgs(NexusEventMetadata metadata, List<NexusEntity> entities, string comment)
        {
            Metadata = metadata;
            Entities = entities;
            Comment = comment;
        }

        public NexusEventMetadata Metadata { get; }
        public List<NexusEntity> Entities { get; }
        public string Comment { get; }
    }

    public class ObjectsCheckedInEventArgs : EventArgs
    {
        /// <summary>
        /// Same shape as ObjectsCheckedOutEventArgs; only the type tells a check-in from a
        /// check-out.
        /// </summary>
        public ObjectsCheckedInEventArgs(NexusEventMetadata metadata, List<NexusEntity> entities, string comment)
        {
            Metadata = metadata;
            Entities = entities;
            Comment = comment;
        }

        public NexusEventMetadata Metadata { get; }
        public List<NexusEntity> Entities { get; }
        public string Comment { get; }
    }

    public class ConnectionClosedEventArgs : EventArgs
    {
        public ConnectionClosedEventArgs(DateTimeOffset closedAt, bool willReconnect)
        {
            ClosedAt = closedAt;
            WillReconnect = willReconnect;
        }

        public DateTimeOffset ClosedAt { get; }
        /// <summary>
        /// True unless StopListening was called, in which case no reconnect follows.
        /// </summary>
        public bool WillReconnect { get; }
    }
}
