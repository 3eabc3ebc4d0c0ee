/*
 * Wraps the database context and the change log writes that record collection edits. The
 * constructor opens a Javelin_Data_Context for the request's datasource, and Start registers the
 * user, computer and client version rows. Each modification method builds one
 * ModifyCollectionRequest, writes it through DrillholeUtils.Write_Attribute and then mirrors the
 * change in the in-memory Collection the handler loaded. Create_Attribute_Collection instead lays
 * out a new collection's folders and JSON files directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Microsoft.EntityFrameworkCore;
using BrabeNix.Abstractions;
using System.Diagnostics;
using System.Security.Principal;
using BrabeNix.Common;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        /// <summary>
        /// Database Object
        /// </summary>
        public partial class Persistance
        {
            /// <summary>
            /// Database context item
            /// </summary>
            private Javelin_Data_Context javelin_data_context_ = default;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="datasource_"></param>
            public Persistance(DatasourceInfo datasource_)
            {
                // The context is built here but first used by Start, which Execute calls right
                // after construction.
                javelin_data_context_ = new Javelin_Data_Context(datasource_);
            }

            /// <summary>
            /// Starts the generic service.
            /// This finds the computer and user and logs them if required.
            /// </summary>
            public void Start()
            {
                // Find looks up by primary key, so users are keyed by Environment.UserName, and a
                // new row is added only when none matches.
                var user_info = javelin_data_context_.User.Find(Environment.UserName);
                if (null == user_info)
                {
                    user_info = new User();
                    user_info.User_Name = Environment.UserName;
                    user_info.User_Description = "Added by Drillhole Service";
                    // Created_At takes local time from DateTime.Now.
                    user_info.Created_At = DateTime.Now;
                    // Add only stages the row; nothing reaches the database until SaveChanges
                    // below.
                    javelin_data_context_.User.Add(user_info);
                }

                var computer_info = javelin_data_context_.Computer.Find(Environment.MachineName);
                if (null == computer_info)
                {
                    computer_info = new Computer();
                    computer_info.Computer_Name = Environment.MachineName;
                    // Both the name column and the FQDN column receive the machine name.
                    computer_info.Computer_Fqdn = Environment.MachineName;
                    computer_info.Computer_Description = "Added by Drillhole Service";
                    javelin_data_context_.Computer.Add(computer_info);
                }

                // Find with two values matches a composite key of system name and version.
                var application_info = javelin_data_context_.Application_Version.Find(NexusConstants.CLIENT_SYSTEM, NexusConstants.CLIENT_VERSION);
                if (null == application_info)
                {
                    application_info = new Application_Version();
                    application_info.Application_Name = NexusConstants.CLIENT_SYSTEM;
                    application_info.Application_Version_1 = NexusConstants.CLIENT_VERSION;
                    application_info.Application_Version_Description = "Added by backward Drillhole Service";
                    javelin_data_context_.Application_Version.Add(application_info);
                }

                // One SaveChanges commits whichever of the three rows were added; when all three
                // already exist, nothing is written.
                javelin_data_context_.SaveChanges();
            }

            /// <summary>
            /// Reports an exception to the database
            /// </summary>
            /// <param name="exception"></param>
            internal void Report_Exception(Exception exception)
            {
                // Debug.Print is conditional on DEBUG, so in a release build the exception is not
                // printed anywhere.
                Debug.Print(exception.Message);
                return;
            }

            /// <summary>
            /// Input a new attribute into the collection
            /// </summary>
            /// <param name="data_transaction_"></param>
            /// <returns></returns>
            internal ulong Input_Attribute(TransactionId data_transaction_, CollectionId id_collection_, Attribute new_attribute_, Collection data_collection )
            {
                // The next list id is one more than the largest existing key, so keys 1, 2 and 5
                // give 6, and an empty list gives 1.
                ulong id_attribute_list = DrillholeUtils.Get_Id(data_collection.Attributecollection.Attributelist.Keys);
                AttributeListId id_attribute = new AttributeListId();
                id_attribute.Collectionid = id_collection_;
                id_attribute.Attributelistid = id_attribute_list;

                ModifyCollectionRequest request = new ModifyCollectionRequest();
                request.CollectionId = id_collection_;
                request.AddAttribute = new ModifyCollectionRequest.Types.AddAttributeRequest();
                // The attribute list id in the entry pairs the new list id with the collection it
                // belongs to.
                request.AddAttribute.AttributeListId = id_attribute;
                request.AddAttribute.Attribute = new_attribute_;
                
                // The change log is written before memory is touched, so a failed write leaves
                // data_collection unchanged.
                if (!DrillholeUtils.Write_Attribute(data_transaction_, request))
                {
                    return (ulong)ReturnValue.ErrorUnknown;
                }

                // Add throws on an existing key, and choosing the maximum plus one in Get_Id keeps
                // the new key unused.
                data_collection.Attributecollection.Attributelist.Add(Convert.ToString(id_attribute_list), new_attribute_);

                // Reached after both the log write and the map insert succeed.
                return (ulong)ReturnValue.Data_Success;
            }

            /// <summary>
            /// Update the collction description in the collection
            /// </summary>
            /// <param name="data_transaction_"></param>
            /// <returns></returns>
            internal ulong Update_Description(TransactionId data_transaction_, CollectionId id_collection_, string name_, string description_)
            {

                // Only the change log records the new name and description; nothing in memory is
                // updated.
                ModifyCollectionRequest request = new ModifyCollectionRequest();
                request.CollectionId = id_collection_;
                request.UpdateDescription = new ModifyCollectionRequest.Types.UpdateInfo();
                // UpdateInfo's setters throw ArgumentNullException for null, and empty strings are
                // left out of the written message.
                request.UpdateDescription.Name = name_;
                request.UpdateDescription.Description = description_;

                if (!DrillholeUtils.Write_Attribute(data_transaction_, request))
                {
                    return (ulong)ReturnValue.ErrorUnknown;
                }

                return (ulong)ReturnValue.Data_Success;
            }

            internal ulong Remove_Attribute(TransactionId data_transaction_, AttributeId id_attribute_, Collection data_collection)
            {
                ModifyCollectionRequest request = new ModifyCollectionRequest();
                request.CollectionId = id_attribute_.Collectionid;
                request.DeleteAttribute = new ModifyCollectionRequest.Types.DeleteAttributeRequest();
                // The full AttributeId, with its list id, attribute id and collection, is logged.
                request.DeleteAttribute.AttributeId = id_attribute_;

                if (!DrillholeUtils.Write_Attribute(data_transaction_, request))
                {
                    return (ulong)ReturnValue.ErrorUnknown;
                }
                // The key removed is the attribute list id; Remove returns false without an error
                // when that key is absent.
                data_collection.Attributecollection.Attributelist.Remove(Convert.ToString(id_attribute_.Attributelistid));
                return (ulong)ReturnValue.Data_Success;
            }

            internal ulong Remove_DataSheet(TransactionId data_transaction_, DatasheetId id_datasheet_, Collection data_collection)
            {
                ModifyCollectionRequest request = new ModifyCollectionRequest();
                request.CollectionId = id_datasheet_.Collectionid;
                request.DeleteDatasheet = new ModifyCollectionRequest.Types.DeleteDatasheetRequest();
                request.DeleteDatasheet.DatasheetId=id_datasheet_;

                // As in Remove_Attribute, the log is written before the map changes.
                if (!DrillholeUtils.Write_Attribute(data_transaction_, request))
                {
                    return (ulong)ReturnValue.ErrorUnknown;
                }
                // Datasheet id 5 removes key "5"; an absent key is ignored.
                data_collection.Datasheetcollection.Datasheetlist.Remove(Convert.ToString(id_datasheet_.Datasheetid));
                return (ulong)ReturnValue.Data_Success;
            }

            internal ulong Update_Attribute(TransactionId data_transaction_, AttributeId id_attribute_, Attribute new_attribute_, Collection data_collection)
            {

                ModifyCollectionRequest request = new ModifyCollectionRequest();
                request.CollectionId = id_attribute_.Collectionid;
                request.UpdateAttribute = new ModifyCollectionRequest.Types.UpdateAttributeRequest();
                // A fresh AttributeListId is built from the list and collection parts of the
                // attribute id, which leaves the attribute id out of the entry.
                request.UpdateAttribute.AttributeListId = new AttributeListId();
                request.UpdateAttribute.AttributeListId.Collectionid = id_attribute_.Collectionid;
                request.UpdateAttribute.AttributeListId.Attributelistid = id_attribute_.Attributelistid;
                request.UpdateAttribute.NewAttribute=new_attribute_;

                if (!DrillholeUtils.Write_Attribute(data_transaction_, request))
                {
                    return (ulong)ReturnValue.ErrorUnknown;
                }
                // Remove followed by Add replaces the entry when it is present and adds it
                // otherwise, avoiding Add's duplicate-key exception.
                data_collection.Attributecollection.Attributelist.Remove(Convert.ToString(id_attribute_.Attributelistid));
                data_collection.Attributecollection.Attributelist.Add(Convert.ToString(id_attribute_.Attributelistid), new_attribute_);

                return (ulong)ReturnValue.Data_Success;
            }

            /// <summary>
            /// Creates a new collection: its folders and its attribute and datasheet files
            /// </summary>
            /// <param name="data_transaction_"></param>
            /// <param name="data_collection"></param>
            /// <returns></returns>
            internal ulong Create_Attribute_Collection(TransactionId data_transaction_, Collection data_collection)
            {
                string path = Path.Combine(data_collection.Collectionid.Projectfolder, data_collection.Collectionid.Filename);
                // CreateDirectory builds all missing parents, so creating the
                // data/collections/drillholes subfolder also creates the collection folder itself.
                foreach (string sub_dir in DrillholeConstants.collectionSubDirs())
                {
                    Directory.CreateDirectory(Path.Combine(path, sub_dir));
                }

                // TrimStart drops the leading backslash. On Windows a name starting with a
                // backslash is rooted, and Path.Combine would return it alone, discarding the
                // collection folder.
                File.WriteAllText(Path.Combine(path, DrillholeUtils.JSON_ATTRIBUTE_PATH.TrimStart('\\')), JsonConvert.SerializeObject(data_collection.Attributecollection));
                // Both files are written with Json.NET, the same serializer that the attribute and
                // datasheet loaders read them back with.
                File.WriteAllText(Path.Combine(path, DrillholeUtils.JSON_DATASHEET_PATH.TrimStart('\\')), JsonConvert.SerializeObject(data_collection.Datasheetcollection));

                // No change log entry is written here, and IO failures propagate as exceptions to
                // the catch in Initialize_Files.
                return (ulong)ReturnValue.Data_Success;
            }

            internal ulong Input_Datasheet(TransactionId data_transaction_, CollectionId id_collection_, DatasheetDefinition new_datasheet_, Collection data_collection )
            {

                // Computed from the keys of the datasheet map in the same way as attribute list
                // ids.
                ulong id_datasheet = DrillholeUtils.Get_Id(data_collection.Datasheetcollection.Datasheetlist.Keys);
                DatasheetId id_datasheet_writ = new DatasheetId();
                id_datasheet_writ.Collectionid = id_collection_;
                id_datasheet_writ.Datasheetid = id_datasheet;

                // The index property records the id inside the definition, so id 3 sets index to
                // "3", in the logged message as well.
                new_datasheet_.Properties[DrillholeConstants.DATASHEET_PROPERTY_INDEX] = id_datasheet.ToString();

                ModifyCollectionRequest request = new ModifyCollectionRequest();
                request.CollectionId = id_collection_;
                request.AddDatasheet = new ModifyCollectionRequest.Types.AddDatasheetRequest();
                request.AddDatasheet.DataSheetDefinition = new_datasheet_;

                // Here the in-memory datasheet is stored before the change log is written, so a
                // failed write leaves it in data_collection while ErrorUnknown is returned.
                ulong result = DrillholeUtils.Create_Datasheet(request.AddDatasheet.DataSheetDefinition, id_datasheet, id_collection_, data_collection);
                if (result != DrillholeConstants.SERVICE_SUCCESS)
                {
                    return (ulong)ReturnValue.ErrorUnknown;
                }

                if (!DrillholeUtils.Write_Attribute(data_transaction_, request))
                {
                    return (ulong)ReturnValue.ErrorUnknown;
                }

                return (ulong)ReturnValue.Data_Success;
            }

            internal ulong Update_Datasheet(TransactionId data_transaction_, DatasheetId id_attribute_, DatasheetDefinition new_datasheet_, Collection data_collection)
            {
                // Convert.ToUInt64 of a ulong returns it unchanged, and the index property gets
                // the id's decimal text.
                new_datasheet_.Properties[DrillholeConstants.DATASHEET_PROPERTY_INDEX] = Convert.ToUInt64(id_attribute_.Datasheetid).ToString();

                ModifyCollectionRequest request = new ModifyCollectionRequest();
                request.CollectionId = id_attribute_.Collectionid;
                request.UpdateDatasheet = new ModifyCollectionRequest.Types.UpdateDatasheetRequest();
                request.UpdateDatasheet.DataSheetDefinition = new_datasheet_;

                // The indexer in Create_Datasheet already replaces the map entry before the log is
                // written.
                ulong result = DrillholeUtils.Create_Datasheet(request.UpdateDatasheet.DataSheetDefinition, id_attribute_.Datasheetid, id_attribute_.Collectionid, data_collection);
                if (result != DrillholeConstants.SERVICE_SUCCESS)
                {
                    return (ulong)ReturnValue.ErrorUnknown;
                }

                if (!DrillholeUtils.Write_Attribute(data_transaction_, request))
                {
                    return (ulong)ReturnValue.ErrorUnknown;
                }

                // Remove and Add then store the same datasheet again under the same key, so the
                // map ends up holding the replacement either way.
                data_collection.Datasheetcollection.Datasheetlist.Remove(Convert.ToString(id_attribute_.Datasheetid));
                data_collection.Datasheetcollection.Datasheetlist.Add(Convert.ToString(id_attribute_.Datasheetid), request.UpdateDatasheet.DataSheetDefinition.Datasheet);

                return (ulong)ReturnValue.Data_Success;
            }
        }
    }
}
