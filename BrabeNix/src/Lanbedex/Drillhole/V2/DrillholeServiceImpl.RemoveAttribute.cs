/*
 * Handles the remove-attribute command. It parses the attribute list id and attribute id from the
 * options, checks that the transaction's map id resolves through Get_Data_Map and loads the
 * collection. Persistance then writes a DeleteAttribute change log entry and drops the in-memory
 * entry. Each stage returns early with Success false when its code is not SERVICE_SUCCESS.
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
        /// Runs the drillhole service to remove a collection attribute
        /// </summary>
        /// <param name="request"></param>
        /// <param name="command"></param>
        /// <returns></returns>
        public ExecuteCommandResponse Remove_Attribute(ExecuteCommandRequest request, ServiceCommand command)
        {
            ExecuteCommandResponse response = new ExecuteCommandResponse();
            response.Success = false;

            try
            {
                // ulong.Parse rejects non-numeric text with FormatException and negative text such
                // as -1 with OverflowException; both are caught below.
                ulong attribute_id = ulong.Parse(request.Options[DrillholeUtils.ATTRIBUTE_ID]);

                AttributeId id_attribute = new AttributeId();
                id_attribute.Attributelistid = ulong.Parse(request.Options[DrillholeUtils.ATTRIBUTE_LIST_ID]);
                id_attribute.Attributeid = ulong.Parse(request.Options[DrillholeUtils.ATTRIBUTE_ID]);
                id_attribute.Collectionid = new CollectionId();
                id_attribute.Collectionid.Filename = request.Options[DrillholeUtils.FILE_NAME];
                id_attribute.Collectionid.Projectfolder = request.Options[DrillholeUtils.PROJECT_FOLDER];
                id_attribute.Collectionid.Projectid = request.Options[DrillholeUtils.PROJECT_ID];

                CollectionData data_collection_data = new CollectionData();
                // The map id comes from the transaction Execute built. The decoded map is not read
                // afterwards, so this call only decides whether the removal goes ahead.
                ulong result = data_persistence_.Get_Data_Map(data_transaction_.Mapid, ref data_collection_data);
                if (result != DrillholeConstants.SERVICE_SUCCESS)
                {
                    return response;
                }

                Collection data_collection = new Collection();
                result = data_persistence_.Get_Attribute_Collection(id_attribute.Collectionid, ref data_collection);
                if (result != DrillholeConstants.SERVICE_SUCCESS)
                {
                    return response;
                }

                // The in-memory entry is removed by its attribute list id, so list id 3 removes
                // key "3"; the attribute id travels in the change log entry.
                result = data_persistence_.Remove_Attribute(data_transaction_, id_attribute, data_collection);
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
