/*
 * Handles the remove-datasheet command. It parses the datasheet id, builds the collection id from
 * the options, checks the transaction's data map and loads the collection. Persistance then logs a
 * DeleteDatasheet entry before removing the datasheet from the in-memory map. A failure at any
 * stage returns the response with Success false.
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
        /// Runs the drillhole service to remove a data sheet
        /// </summary>
        /// <param name="request"></param>
        /// <param name="command"></param>
        /// <returns></returns>
        public ExecuteCommandResponse Remove_DataSheet(ExecuteCommandRequest request, ServiceCommand command)
        {
            ExecuteCommandResponse response = new ExecuteCommandResponse();
            response.Success = false;

            try
            {
                ulong datasheet_id = ulong.Parse(request.Options[DrillholeUtils.DATASHEET_ID]);

                DatasheetId id_datasheet = new DatasheetId();
                id_datasheet.Collectionid = new CollectionId();
                id_datasheet.Collectionid.Filename = request.Options[DrillholeUtils.FILE_NAME];
                id_datasheet.Collectionid.Projectfolder = request.Options[DrillholeUtils.PROJECT_FOLDER];
                id_datasheet.Collectionid.Projectid = request.Options[DrillholeUtils.PROJECT_ID];
                // The datasheet id option must be an unsigned decimal; for "5" the removal targets
                // map key "5".
                id_datasheet.Datasheetid = ulong.Parse(request.Options[DrillholeUtils.DATASHEET_ID]);

                CollectionData data_collection_data = new CollectionData();
                // Get_Data_Map only decides whether the removal goes ahead. It fails with
                // DATA_ERROR when no row matches the transaction's map id, which is nomap when the
                // computer properties were empty.
                ulong result = data_persistence_.Get_Data_Map(data_transaction_.Mapid, ref data_collection_data);
                
                if (result != DrillholeConstants.SERVICE_SUCCESS)
                {
                    return response;
                }

                Collection data_collection = new Collection();
                result = data_persistence_.Get_Attribute_Collection(id_datasheet.Collectionid, ref data_collection);
                
                if (result != DrillholeConstants.SERVICE_SUCCESS)
                {
                    return response;
                }

                // The change log entry is written first, and the datasheet is dropped from
                // data_collection only when that write succeeds.
                result = data_persistence_.Remove_DataSheet(data_transaction_, id_datasheet, data_collection);
                
                if (result != DrillholeConstants.SERVICE_SUCCESS)
                {
                    return response;
                }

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
