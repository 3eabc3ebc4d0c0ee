/*
 * Handles the update-attribute command. It decodes the replacement Attribute from newAttribute and
 * identifies the entry by attribute list id, attribute id and the collection options. It then
 * checks the transaction's data map and loads the collection. Persistance logs an UpdateAttribute
 * entry and replaces the in-memory entry. Success stays false when any stage throws or returns a
 * code other than SERVICE_SUCCESS.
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
        /// Runs the drillhole service to update a collection attribute
        /// </summary>
        /// <param name="request"></param>
        /// <param name="command"></param>
        /// <returns></returns>
        public ExecuteCommandResponse Update_Attribute(ExecuteCommandRequest request, ServiceCommand command)
        {
            ExecuteCommandResponse response = new ExecuteCommandResponse();
            response.Success = false;

            try
            {
                ulong attribute_id = ulong.Parse(request.Options[DrillholeUtils.ATTRIBUTE_ID]);

                // The replacement arrives as base64 of the protobuf Attribute bytes; decoding
                // errors land in the catch and are passed to Report_Exception.
                Attribute new_attribute = (Attribute)DrillholeUtils.Data_From_Blob(new Attribute(), Google.Protobuf.ByteString.FromBase64(request.Options[DrillholeUtils.NEW_ATTRIBUTE]));

                AttributeId id_attribute = new AttributeId();
                // The list id selects the map entry to replace, so list id 4 replaces key "4" and
                // adds that key when it is absent.
                id_attribute.Attributelistid = ulong.Parse(request.Options[DrillholeUtils.ATTRIBUTE_LIST_ID]);
                id_attribute.Attributeid = ulong.Parse(request.Options[DrillholeUtils.ATTRIBUTE_ID]);
                id_attribute.Collectionid = new CollectionId();
                id_attribute.Collectionid.Filename = request.Options[DrillholeUtils.FILE_NAME];
                id_attribute.Collectionid.Projectfolder = request.Options[DrillholeUtils.PROJECT_FOLDER];
                id_attribute.Collectionid.Projectid = request.Options[DrillholeUtils.PROJECT_ID];

                CollectionData data_collection_data = new CollectionData();

                ulong result = data_persistence_.Get_Data_Map(data_transaction_.Mapid, ref data_collection_data);
                if (result != DrillholeConstants.SERVICE_SUCCESS)
                {
                    return response;
                }

                Collection data_collection = new Collection();
                // Loading fills data_collection from attributes.json and datasheet.json, so the
                // replacement acts on the current maps.
                result = data_persistence_.Get_Attribute_Collection(id_attribute.Collectionid, ref data_collection);
                if (result != DrillholeConstants.SERVICE_SUCCESS)
                {
                    return response;
                }

                // Only the list id and collection id go into the logged UpdateAttribute entry, not
                // the attribute id.
                result = data_persistence_.Update_Attribute(data_transaction_, id_attribute, new_attribute, data_collection);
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
