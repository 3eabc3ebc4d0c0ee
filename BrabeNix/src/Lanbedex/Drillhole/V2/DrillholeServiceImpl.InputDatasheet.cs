/*
 * Handles the input-datasheet command in the same way as attribute input, but decodes a
 * DatasheetDefinition from the newDatasheet option. Persistance.Input_Datasheet picks the next
 * datasheet id, stores the definition's datasheet under it and writes an AddDatasheet change log
 * entry.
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
        /// Runs the drillhole service to input a data sheet
        /// </summary>
        /// <param name="request"></param>
        /// <param name="command"></param>
        /// <returns></returns>
        public ExecuteCommandResponse Input_Datasheet(ExecuteCommandRequest request, ServiceCommand command)
        {
            ExecuteCommandResponse response = new ExecuteCommandResponse();
            response.Success = false;

            try
            {
                // The empty DatasheetDefinition only tells Data_From_Blob which parser to use; the
                // parsed message is a new object.
                DatasheetDefinition new_datasheet = (DatasheetDefinition)DrillholeUtils.Data_From_Blob(new DatasheetDefinition(), Google.Protobuf.ByteString.FromBase64(request.Options[DrillholeUtils.NEW_DATASHEET]));

                //get the collection created in the service
                Collection data_collection = new Collection();

                CollectionId id_collection = new CollectionId();
                id_collection.Filename = request.Options[DrillholeUtils.FILE_NAME];
                id_collection.Projectfolder = request.Options[DrillholeUtils.PROJECT_FOLDER];
                id_collection.Projectid = request.Options[DrillholeUtils.PROJECT_ID];

                // Loads the collection's attributes.json and datasheet.json; the new id is
                // computed from the datasheet map read here.
                ulong result = data_persistence_.Get_Attribute_Collection(id_collection, ref data_collection);
                if (result != DrillholeConstants.SERVICE_SUCCESS)
                {
                    return response;
                }

                // Any code other than SERVICE_SUCCESS leaves Success false without an exception,
                // so nothing reaches Report_Exception.
                result = data_persistence_.Input_Datasheet(data_transaction_, id_collection, new_datasheet, data_collection);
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
