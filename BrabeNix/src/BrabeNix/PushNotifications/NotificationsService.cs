/*
 * Keeps one streaming subscription to backend entity events running in the background and turns
 * each received message into typed .NET events for subscribers. StartListening sets up a
 * connection id and a cancellation source under a lock, then runs ListenForEventsAsync. That
 * method hands the id, the followed entity ids and OnEvent to the comms service. When the stream
 * ends for any reason, the finally block clears the connection state if it still belongs to that
 * run, raises ConnectionClosed if messages had arrived, and schedules ReconnectIfNeededAsync. The
 * followed-entity set is kept locally and, while listening, each change is also sent for the
 * current connection id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Hub.Api.Mm.V1.EntityEvent;
using BrabeNix.NexusBackendComms;
using static Hub.Api.Mm.V1.EntityEvent.EntityEvent.Types;

namespace BrabeNix.PushNotifications
{
    /// <summary>
    /// Service for receiving events from the backend
    /// </summary>
    public class NotificationsService : INotificationsService
    {
        private INexusCommsService _nexusCommsService;
        /// <summary>
        /// True from StartListening until StopListening, and it stays true after a dropped stream,
        /// so reconnect logic can tell that events are still wanted.
        /// </summary>
        private bool _isListening;
        /// <summary>
        /// Set by OnEvent and reset when a run ends; ConnectionClosed is raised only if it was set.
        /// </summary>
        private bool _hasReceivedMessages;
        /// <summary>
        /// Null means no live stream; with _isListening true this marks a dropped connection that
        /// is waiting to reconnect.
        /// </summary>
        private Guid? _connectionId;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Sent in full each time a stream starts, so a reconnect subscribes again to every
        /// followed entity.
        /// </summary>
        private HashSet<Guid> _followedEntityIds = new HashSet<Guid>();
        /// <summary>
        /// Guards changes to the connection id and cancellation source made by start, stop and the
        /// end of a listening run.
        /// </summary>
        private object connectionLock = new object();

        public NotificationsService(INexusCommsService nexusCommsService)
        {
            _nexusCommsService = nexusCommsService;
        }

        private void OnHeartbeatReceived(HeartBeatEventArgs e)
        {
            HeartbeatReceived?.Invoke(this, e);
        }
        private void OnEntityVersionPublished(EntityVersionPublishedEventArgs e)
        {
            EntityVersionPublished?.Invoke(this, e);
        }
        private void OnObjectsCheckedOut(ObjectsCheckedOutEventArgs e)
        {
            ObjectsCheckedOut?.Invoke(this, e);
        }
        private void OnObjectsCheckedIn(ObjectsCheckedInEventArgs e)
        {
            ObjectsCheckedIn?.Invoke(this, e);
        }
        private void OnConnectionClosed(ConnectionClosedEventArgs e)
        {
            ConnectionClosed?.Invoke(this, e);
        }
        public event EventHandler<ObjectsCheckedOutEventArgs> ObjectsCheckedOut;
        public event EventHandler<ObjectsCheckedInEventArgs> ObjectsCheckedIn;
        public event EventHandler<EntityVersionPublishedEventArgs> EntityVersionPublished;
        public event EventHandler<HeartBeatEventArgs> HeartbeatReceived;
        public event EventHandler<ConnectionClosedEventArgs> ConnectionClosed;

        /// <summary>
        /// Starts a background task to listen for events. Event handlers can be added via the events of this service.
        /// </summary>
        public void StartListening()
        {
            // Checked again inside the lock because another thread may start a stream in between;
            // listening with a null id falls through, and a new stream is created.
            if (_isListening && _connectionId != null) { return; }

            lock (connectionLock) // Only allow one connection at a time
            {
                if (_isListening && _connectionId != null) { return; }
                _connectionId = Guid.NewGuid();

                _cancellationTokenSource = new CancellationTokenSource();
                _isListening = true;

                // Not awaited: the method returns at once while the stream runs on the thread
                // pool.
                Task.Run(() => ListenForEventsAsync(_cancellationTokenSource.Token));
            }
        }
        /// <summary>
        /// Cancels the background task to listen for events. Event handlers will no longer be called.
        /// </summary>
        public void StopListening()
        {
            if (!_isListening) { return; }

            lock (connectionLock) // Only allow one connection at a time
            {
                if (!_isListening) { return; }

                // Clearing the flag before cancelling means the finally block of the cancelled run
                // finds nothing to reconnect.
                _connectionId = null;
                _isListening = false;
                _cancellationTokenSource?.Cancel();
            }
        }
        private async Task ReconnectIfNeededAsync()
        {
            // Reconnects only in the dropped state; after StopListening both checks fail, and a
            // live stream still has an id.
            if (_isListening && _connectionId == null)
            {
                // Wait a random amount of time to avoid all clients reconnecting at the same time
                await Task.Delay(new Random().Next(1000, 3000));
                // StartListening checks the state again under the lock, so this does nothing if
                // another path has already reconnected.
                StartListening();
            }
        }

        private async Task ListenForEventsAsync(CancellationToken cancellationToken)
        {
            try
            {
                // The followed ids are copied into an array when the stream opens; later edits
                // reach the backend through the Add, Set and Remove calls.
                await _nexusCommsService.ObserveEntityEventsAsync(_connectionId.ToString(), _followedEntityIds.Select(x => x.ToString()).ToArray(), OnEvent, cancellationToken);
            }
            catch (OperationCanceledException) { }
            catch (Exception e)
            {
                // Handle other exceptions
                Console.WriteLine($"Error while listening for entity events: {e.Message}");
            }
            finally
            {
                lock (connectionLock)
                {
                    // Only the run whose token belongs to the current source clears the state, so
                    // a run that ends after a newer StartListening leaves the newer stream alone.
                    if (_cancellationTokenSource != null && _cancellationTokenSource.Token == cancellationToken)
                    {
                        _connectionId = null;
                        _cancellationTokenSource = null;
                    }
                }

                // If connection closed, but there's no intention of stopping, try to reconnect
                if (_hasReceivedMessages)
                {
                    _hasReceivedMessages = false;
                    // Carries _isListening, so subscribers can tell an intended stop from a drop.
                    OnConnectionClosed(new ConnectionClosedEventArgs(DateTimeOffset.Now, _isListening));
                }
                // Scheduled after every run, including cancelled ones; ReconnectIfNeededAsync
                // decides whether anything happens.
                Task.Run(() => ReconnectIfNeededAsync());
            }
        }
        /// <summary>
        /// Adds entities to the list of entities to receive events for
        /// </summary>
        public void AddFollowedEntities(IEnumerable<Guid> entityIds)
        {
            // The local set is updated even when not listening, so the next stream includes these
            // ids; the backend call is not awaited.
            _followedEntityIds.UnionWith(entityIds);
            if (_isListening)
            {
                _nexusCommsService.AddFollowedEntitiesAsync(_connectionId.ToString(), entityIds.Select(x => x.ToString()).ToArray());
            }
        }
        /// <summary>
        /// Overwrite the list of entities to receive events for
        /// </summary>
        public void SetFollowedEntities(IEnumerable<Guid> entityIds)
        {
            // Replaces the whole set, so ids not in entityIds stop being followed on the next
            // connect too.
            _followedEntityIds = new HashSet<Guid>(entityIds);
            if (_isListening)
            {
                _nexusCommsService.SetFollowedEntitiesAsync(_connectionId.ToString(), entityIds.Select(x => x.ToString()).ToArray());
            }
        }
        /// <summary>
        /// Removes entities from the list of entities to receive events for
        /// </summary>
        public void RemoveFollowedEntities(IEnumerable<Guid> entityIds)
        {
            // Ids that are not in the set are ignored.
            _followedEntityIds.ExceptWith(entityIds);
            if (_isListening)
            {
                _nexusCommsService.RemoveFollowedEntitiesAsync(_connectionId.ToString(), entityIds.Select(x => x.ToString()).ToArray());
            }
        }

        private static NexusEntity ToNexusObject(Entity entity)
        {
            // Guid.Parse throws FormatException for a malformed id, and the exception leaves
            // OnEvent.
            return new NexusEntity(Guid.Parse(entity.EntityId), entity.EntityName);
        }

        private void OnEvent(EntityEvent receivedEvent)
        {
            // Any message, heartbeats included, marks this stream as having delivered data, so its
            // closing is reported.
            _hasReceivedMessages = true;
            // UserId must parse as a GUID, or every event of any kind throws here.
            var eventMetadata = new NexusEventMetadata(receivedEvent.EventMetadata.Timestamp.ToDateTimeOffset(), Guid.Parse(receivedEvent.EventMetadata.UserId));

            switch (receivedEvent.UpdateCase)
            {
                case EntityEvent.UpdateOneofCase.NoOp:
                    // NoOp messages act as heartbeats: they pass the server timestamp and the
                    // local UTC receipt time, so subscribers can compare the two.
                    OnHeartbeatReceived(new HeartBeatEventArgs(eventMetadata.Timestamp, DateTimeOffset.UtcNow));
                    break;
                case EntityEvent.UpdateOneofCase.VersionPublished:
                    // BranchId can be null when Hierarchy is null, so we need to handle that case
                    Guid.TryParse(receivedEvent.VersionPublished.Reference.BranchId ?? "", out var branchId);
                    // If the branch id is missing or not a GUID, TryParse leaves branchId as
                    // Guid.Empty, while VersionId goes through Guid.Parse and must be valid.
                    OnEntityVersionPublished(new EntityVersionPublishedEventArgs(
                        eventMetadata,
                        ToNexusObject(receivedEvent.VersionPublished.Entity),
                        Guid.Parse(receivedEvent.VersionPublished.Reference.VersionId),
                        branchId
                        ));
                    break;
                case EntityEvent.UpdateOneofCase.CheckedOut:
                    OnObjectsCheckedOut(new ObjectsCheckedOutEventArgs(
                        eventMetadata,
                        receivedEvent.CheckedOut.Entities.Select(e => ToNexusObject(e)).ToList(),
                        receivedEvent.CheckedOut.Comment
                        ));
                    break;
                case EntityEvent.UpdateOneofCase.CheckedIn:
                    OnObjectsCheckedIn(new ObjectsCheckedInEventArgs(
                        eventMetadata,
                        receivedEvent.CheckedIn.Entities.Select(e => ToNexusObject(e)).ToList(),
                        receivedEvent.CheckedIn.Comment
                        ));
                    break;
                default:
                    // Any other update case, including an unset one, throws from OnEvent to
                    // whichever code invoked the callback.
                    throw new NotImplementedException($"Event type {receivedEvent.UpdateCase} not implemented");
            }
        }
    }
}
