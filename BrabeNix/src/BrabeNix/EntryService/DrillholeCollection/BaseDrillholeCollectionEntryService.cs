/*
 * Moves drillhole collections between a hub entity and local storage. When an entity is obtained,
 * it unpacks the dataset's collection and state ids, fetches the collection structure, and builds
 * empty collar, survey, event and interval tables using the configured column names. It then
 * streams every hole through the data processor and saves the result through a subclass hook.
 * Publishing runs the other way: it loads the stored data, rebuilds the structure and hole list,
 * publishes them, and writes the new ids back into the entity. Subclasses decide where data is
 * stored by implementing the entry lookups and the get/save hooks.
 */
using Google.Protobuf.WellKnownTypes;
using Hub.Api.Mm.V1.Publish;
using Lanbedex.Drillhole.V2;
using Microsoft.Extensions.Logging;
using BrabeNix.DrillholeCollection;
using BrabeNix.NexusBackendComms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrabeNix.EntryService.DrillholeCollection
{
    public abstract class BaseDrillholeCollectionEntryService : IContentEntryService, IEntryService
    {
        protected readonly INexusCommsService NexusCommsService;
        protected readonly ILogger Logger;
        protected readonly IDrillholeCollectionConfig DrillholeCollectionConfig;
        private readonly IDrillholeCollectionDataProcessor _dataProcessor;

        public BaseDrillholeCollectionEntryService(
            INexusCommsService nexusCommsService, 
            IDrillholeCollectionConfig drillHoleCollectionConfig, 
            IDrillholeCollectionDataProcessor dataProcessor,
            ILogger logger = null)
        {
            NexusCommsService = nexusCommsService;
            DrillholeCollectionConfig = drillHoleCollectionConfig;
            _dataProcessor = dataProcessor;
            // The logger may be null: PostObtainEntityAsync logs through a null-conditional call,
            // and PrePublishEntityAsync passes it to the publish service unchanged.
            Logger = logger;
        }

        /// <summary>
        /// Only the object type is checked, so every subtype of DrillholeCollection is accepted.
        /// </summary>
        public bool CanHandle(ObjectType objectType, string objectSubType = null)
        {
            return objectType == ObjectType.DrillholeCollection;
        }
        
        public abstract Task<IEnumerable<ProjectEntry>> GetEntriesAsync(string projectPath);
        public abstract Task<bool> EntryExistsAsync(string projectPath);
        public abstract Task<ProjectEntry> GetEntryAsync(string projectPath);
        /// <summary>
        /// Storage hooks: GetEntityAsync and PrePublishEntityAsync read through the getter, and
        /// PostObtainEntityAsync writes through the saver, whose result becomes its own result.
        /// </summary>
        protected abstract DrillholeCollectionData GetDrillholeCollectionData(ProjectEntry projectEntry);
        protected abstract bool SaveDrillholeCollectionData(string projectPath, DrillholeCollectionData drillholeCollectionData);

        public async Task<Entity> GetEntityAsync(string projectPath)
        {
            var entry = await GetEntryAsync(projectPath);
            return GetDrillholeCollectionData(entry).ToEntity();
        }

        /// <summary>
        /// Any exception in this method, including a dataset that fails to unpack, is logged and
        /// turned into a false result.
        /// </summary>
        public async Task<bool> PostObtainEntityAsync(string projectPath, ObjectInfo objectInfo, ReferencedEntity referencedEntity)
        {
            try
            {
                var entity = referencedEntity.Entity;
                // Any.Unpack throws if the packed message is not a drillhole Dataset; the catch
                // below handles that case.
                var drillHoleDataset = entity.Dataset.Obj.Unpack<Lanbedex.Drillhole.V2.Dataset>();
                // The structure for this collection and state determines every table built below,
                // so it must be fetched before any table exists.
                var structure = await NexusCommsService.GetCollectionStructureAsync(drillHoleDataset.CollectionId, drillHoleDataset.StateId);
                // The hole id field names come first because the column definitions of every table
                // are built from them.
                var holeIdFieldNames = _dataProcessor.GetHoleIdFieldNames(structure);
                var columnDefinitions = _dataProcessor.GetHoleIdColumnDefinitions(holeIdFieldNames);

                var collarTable = _dataProcessor.GetCollarTable(columnDefinitions, structure);
                var surveyTable = _dataProcessor.GetSurveyTable(
                    columnDefinitions,
                    structure,
                    DrillholeCollectionConfig.AzimuthColumn,
                    DrillholeCollectionConfig.InclinationColumn,
                    DrillholeCollectionConfig.DepthColumn
                );
                var eventTables = _dataProcessor.GetEventTables(columnDefinitions, structure, DrillholeCollectionConfig.DepthColumn);
                var intervalTables = _dataProcessor.GetIntervalTables(
                    columnDefinitions,
                    structure,
                    DrillholeCollectionConfig.DepthFromColumn,
                    DrillholeCollectionConfig.DepthToColumn
                );

                // The same table instances are given to ProcessHole for each streamed hole and are
                // later passed into DrillholeCollectionData, so whatever the processor records per
                // hole ends up in the saved data.
                await foreach (var hole in NexusCommsService.GetCollectionHolesStreamAsync(drillHoleDataset.CollectionId, drillHoleDataset.StateId))
                {
                    _dataProcessor.ProcessHole(hole, holeIdFieldNames, collarTable, surveyTable, eventTables, intervalTables);
                }

                // Name and description come from the entity's metadata, not from the hub
                // collection.
                var drillHoleCollection = new DrillholeCollectionData(
                    entity.Metadata.Name,
                    entity.Metadata.Description,
                    DrillholeCollectionConfig,
                    collarTable,
                    surveyTable,
                    eventTables,
                    intervalTables
                );

                return SaveDrillholeCollectionData(projectPath, drillHoleCollection);
            }
            catch(Exception ex)
            {
                Logger?.LogError(ex, "Error while downloading drillhole data");
                return false;
            }
        }

        /// <summary>
        /// Unlike PostObtainEntityAsync, this method has no try/catch, so lookup, factory and
        /// publish exceptions reach the caller; only a reported publish failure gives false.
        /// </summary>
        public async Task<bool> PrePublishEntityAsync(string projectPath, Entity modifiedEntity)
        {
            var entry = await GetEntryAsync(projectPath);
            var drillholeCollectionData = GetDrillholeCollectionData(entry);
            // The stored Structure is passed to the factory together with the tables and config,
            // and the result drives both the hole list and the publish call.
            var structure = DrillholeCollectionFactory.CreateStructure(drillholeCollectionData.CollarTable,
                drillholeCollectionData.SurveyTable, 
                drillholeCollectionData.EventTableList,
                drillholeCollectionData.IntervalTableList,
                drillholeCollectionData.Config,
                drillholeCollectionData.Structure);
            
            var holeDataList = DrillholeDataFactory.CreateHoleDataList(
                drillholeCollectionData.CollarTable, 
                drillholeCollectionData.SurveyTable, 
                drillholeCollectionData.EventTableList, 
                drillholeCollectionData.IntervalTableList, 
                structure
                );

            var drillholePublishService = new DataHubDrillholePublishService(NexusCommsService, Logger);

            var (collectionId, stateId, success) = await drillholePublishService
                .PublishDrillholeCollectionAsync(
                drillholeCollectionData.Name, 
                drillholeCollectionData.Description, 
                structure, 
                holeDataList, 
                drillholeCollectionData.CollectionId
                );

            // On failure modifiedEntity is returned untouched.
            if (!success)
            {
                return false;
            }
            
            var newDataset = new Lanbedex.Drillhole.V2.Dataset
            {
                CollectionId = collectionId,
                StateId = stateId,
            };

            // The caller's entity is changed in place: its dataset now points at the collection
            // and state ids the publish returned.
            modifiedEntity.Dataset.Obj = Any.Pack(newDataset);
            
            return true;
        }
    }
}
