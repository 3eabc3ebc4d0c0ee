/*
 * Handles the update-description command. It reads the new collection name and description from
 * the options, checks the transaction's data map, loads the collection and has Persistance write
 * an UpdateDescription change log entry. The loaded collection is not changed in memory; the
 * change log file is the only output.
 */
using Grpc.Core;
using Lanbedex.Drillhole.V2;
using Google.Protobuf.WellKnownTypes;
using BrabeNix.Abstractions;
using System;
using BrabeNix.Common;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        /// <summary>
        /// Runs the drillhole service to update the collection name and description
        /// </summary>
        /// <param name="request"></param>
        /// <param name="command"></param>
        /// <returns></returns>
        public ExecuteCommandResponse Update_Description(ExecuteCommandRequest request, ServiceCommand command)
        {
            ExecuteCommandResponse response = new ExecuteCommandResponse();
            response.Success = false;

            try
            {
                string name = request.Options[DrillholeUtils.COLLECTION_NAME];
                // Both texts go into an UpdateInfo entry, whose setters reject null and whose
                // encoding leaves out empty strings.
                string description = request.Options[DrillholeUtils.COLLECTION_DESCRIPTION];

                CollectionId id_collection = new CollectionId();
                id_collection.Filename = request.Options[DrillholeUtils.FILE_NAME];
                id_collection.Projectfolder = request.Options[DrillholeUtils.PROJECT_FOLDER];
                id_collection.Projectid = request.Options[DrillholeUtils.PROJECT_ID];

                CollectionData data_collection_data = new CollectionData();

                ulong result = data_persistence_.Get_Data_Map(data_transaction_.Mapid, ref data_collection_data);
                if (result != DrillholeConstants.SERVICE_SUCCESS)
                {
                    return response;
                }

                Collection data_collection = new Collection();
                // The load confirms the collection can be read, and its result decides whether the
                // description is written.
                result = data_persistence_.Get_Attribute_Collection(id_collection, ref data_collection);
                if (result != DrillholeConstants.SERVICE_SUCCESS)
                {
                    return response;
                }

                result = data_persistence_.Update_Description(data_transaction_, id_collection, name, description);
                if (result != DrillholeConstants.SERVICE_SUCCESS)
                {
                    return response;
                }

                // Reached only when the map check, the load and the log write all succeed.
                response.Success = true;
            }
            catch (Exception exception)
            {
                //report exceptions to the database
                data_persistence_.Report_Exception(exception);
            }
            return response;
        }
    }
}
