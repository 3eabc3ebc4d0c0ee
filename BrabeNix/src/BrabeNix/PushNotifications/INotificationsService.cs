/*
 * Declares a push-notification listener: StartListening and StopListening bracket delivery of
 * check-out, check-in, published-version, heartbeat and connection-closed events, while the
 * followed entity ids, given as Guids, are replaced, added to or removed from.
 */
using System;
using System.Collections.Generic;

namespace BrabeNix.PushNotifications
{
    public interface INotificationsService
    {
        event EventHandler<ObjectsCheckedOutEventArgs> ObjectsCheckedOut;
        event EventHandler<ObjectsCheckedInEventArgs> ObjectsCheckedIn;
        event EventHandler<EntityVersionPublishedEventArgs> EntityVersionPublished;
        event EventHandler<HeartBeatEventArgs> HeartbeatReceived;
        event EventHandler<ConnectionClosedEventArgs> ConnectionClosed;
        
        void StartListening();
        void StopListening();
        void AddFollowedEntities(IEnumerable<Guid> entityIds);
        void SetFollowedEntities(IEnumerable<Guid> entityIds);
        void RemoveFollowedEntities(IEnumerable<Guid> entityIds);
    }
}
