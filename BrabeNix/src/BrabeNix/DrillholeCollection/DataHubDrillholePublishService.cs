/*
 * Publishes a drillhole collection to the remote service inside one transaction. It reads the
 * current drillhole state, begins a transaction on it, and creates a collection unless an existing
 * collection id is passed in. It then publishes the holes into that collection and commits. Every
 * remote step goes through the injected comms service. A failed step or an exception logs and
 * returns (null, null, false); a full run returns the collection id and the state produced by the
 * commit.
 */
using Google.Rpc;
using Hub.Api.Mm.V1;
using Lanbedex.Drillhole.V2;
using Microsoft.Extensions.Logging;
using BrabeNix.NexusBackendComms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrabeNix.DrillholeCollection
{
    internal class DataHubDrillholePublishService : IDrillholePublishService
    {
        /// <summary>
        /// May be null, so every logging call uses the null-conditional form.
        /// </summary>
        private ILogger _logger;
        private INexusCommsService _nexusCommsService;

        public DataHubDrillholePublishService(INexusCommsService nexusCommsService, ILogger logger)
        {
            _nexusCommsService = nexusCommsService;
            _logger = logger;
        }

        /// <summary>
        /// When existingCollectionId is non-null, name and description are not used, but structure
        /// is still sent with the holes.
        /// </summary>
        public async Task<(CollectionId collection, StateId newState, bool success)> PublishDrillholeCollectionAsync(string name, string description, Lanbedex.Drillhole.V2.Structure structure, List<PublishHolesStreamRequest.Types.HoleData> holeDataList, CollectionId existingCollectionId)
        {

            try
            {
                _logger?.LogInformation("Creating Drillhole Collection");

                // grab current drillhole state so we can begin a transaction
                var state = await _nexusCommsService.GetCurrentDrillholseStateAsync();
                // A state with no id means no transaction can be started, so the method stops
                // before any remote change.
                if (string.IsNullOrEmpty(state?.Id))
                {
                    _logger?.LogDebug($"Unable to get current state");
                    return (null, null, false);
                }

                var transaction = await _nexusCommsService.BeginDrillholeTransactionAsync(state);
                if (string.IsNullOrEmpty(transaction?.Id))
                {
                    _logger?.LogDebug($"Unable to begin transaction");
                    return (null, null, false);
                }
                _logger?.LogInformation("Creating Drillhole Data");

                CollectionId collection;
                // Reusing a collection skips creation, so holes are published into the existing
                // collection under the new transaction.
                if (existingCollectionId != null)
                    collection = existingCollectionId;
                else
                {
                    // create the collection with the metadata & structure. we need to do this so we have the collection id which is required for publishing
                    var newCollectionRequest = new Lanbedex.Drillhole.V2.NewCollectionRequest
                    {
                        TransactionId = transaction,
                        Name = name,
                        Description = description,
                        Structure = structure
                    };

                    collection = await _nexusCommsService.CreateDrillholeCollectionAsync(newCollectionRequest);
                }

                // Publish Drillholes
                if (!await _nexusCommsService.PublishHolesAsync(transaction, collection, structure, holeDataList))
                {
                    _logger?.LogDebug("Unable to publish holes");
                    return (null, null, false);
                }


                // commit transaction
                var (newState, success) = await _nexusCommsService.CommitDrillholeTransactionAsync(transaction);
                // The commit is judged by whether the returned state carries an id.
                if (string.IsNullOrEmpty(newState.Id))
                {
                    _logger?.LogDebug("Unable to commit transaction");
                    return (null, null, false);
                }


                return (collection, newState, true);
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, $"error while publishing drillhole collection");
                return (null, null, false);
            }
        }
    }
}
