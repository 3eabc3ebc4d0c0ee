/*
 * Holds the shared vocabulary and helpers of the drillhole service: the command GUID strings that
 * Execute dispatches on, the option keys the handlers read from a request, property keys, file
 * names and static helpers. Write_Attribute and Write_Change_Log store each collection
 * modification as a protobuf file named by a timestamp. Get_Id and Create_Datasheet maintain the
 * string-keyed maps of a collection, and Data_From_Blob decodes the base64 payloads the handlers
 * receive. Create_Attribute_Line and the Write_Location_Text overloads build attributes and text
 * output without touching the file system.
 */
using Lanbedex.Drillhole.V2;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using BrabeNix.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        /// <summary>
        /// Shared keys, command ids and helper functions of the drillhole service.
        /// </summary>
        public static partial class DrillholeUtils
        {
            /// <summary>
            /// Commands
            /// </summary>
            public static readonly string SERVICE_NAME = "DrillholeService";
            /// <summary>
            /// Same GUID text as the one Controller passes to discovery.
            /// </summary>
            public static readonly Guid SERVICE_GUID = new Guid("{ac2b7e97-9d4e-4326-bf2a-defbd0a9c4f7}");

            /// <summary>
            /// Execute compares the request's command Guid to these strings with ordinal,
            /// case-sensitive equality, so letter case must match exactly.
            /// </summary>
            public static readonly string SRVCMD_INPUT_ATTRIBUTE = "{86630BED-5198-4B9E-90E7-A3C5EC966011}";
            public static readonly string SRVCMD_INPUT_DATASHEET = "{4FF2992B-5D3C-4639-953D-AC75A6991D28}";
            public static readonly string SRVCMD_REMOVE_ATTRIBUTE = "{DB5DF056-CBE2-42D1-941D-829474AC520D}";
            public static readonly string SRVCMD_UPDATE_ATTRIBUTE = "{cd35dce3-9d5c-45bf-98b0-4af2c5d92edf}";
            public static readonly string SRVCMD_REMOVE_DATASHEET = "{80797637-F838-4ad9-BE10-EE36E678E0A3}";
            public static readonly string SRVCMD_UPDATE_DATASHEET = "{38C5DF91-2191-4DED-B5AD-39E5CD8A73D6}";
            public static readonly string SRVCMD_UPDATE_DESCRIPTION = "{11A24296-9BED-4D55-A53B-BFA329EC0A0E}";
            public static readonly string SRVCMD_INITIALIZE_FILES = "{B41DC7EE-B9C3-4267-AC7B-64A0D0A20D10}";
            public static readonly string SRVCMD_BACKUP_FILES = "{ABB82475-794E-4A36-B62E-DA2AAFE8C7FF}";
            public static readonly string SRVCMD_RESTORE_FILES = "{15959748-7B16-43C4-8AF9-1A11AAA4AC45}";

            /// <summary>
            /// Argument commands
            /// </summary>
            public static readonly string NEW_ATTRIBUTE = "newAttribute";
            public static readonly string NEW_DATASHEET = "newDatasheet";
            public static readonly string ATTRIBUTE_LIST_ID = "attributeListId";
            /// <summary>
            /// ATTRIBUTE_ID is both the option key the attribute handlers read and the XML
            /// attribute that DrillholeAttribute and DrillholeCommon read as the id.
            /// </summary>
            public static readonly string ATTRIBUTE_ID = "attributeId";
            public static readonly string DATASHEET_ID = "datasheetId";
            public static readonly string COLLECTION_NAME = "collectionName";
            public static readonly string COLLECTION_DESCRIPTION = "collectionDescription";
            public static readonly string RESTORE_PATH = "restorePath";
            public static readonly string BACKUP_PATH = "backupPath";
            public static readonly string PROJECT_FOLDER = "projectFolder";
            public static readonly string PROJECT_ID = "projectId";
            public static readonly string FILE_NAME = "fileName";
            /// <summary>
            /// Also the XML attribute that holds a DrillholeAttribute's Value.
            /// </summary>
            public static readonly string ATTRIBUTE_NAME = "attributeName";
            /// <summary>
            /// DrillholeCommon reads its Desc from the XML attribute of this name.
            /// </summary>
            public static readonly string ATTRIBUTE_DESCRIPTION = "attributeDescription";
            public static readonly string COLUMN_HEADER_NAME = "name";
            public static readonly string COLUMN_READ_ONLY = "read_only";
            public static readonly string COLUMN_ENABLE_GRAPH = "graph";
            public static readonly string COLUMN_DATA_TYPE = "type";                    // Text=8, Integer=16, Double=17, Geom_Line=11
            public static readonly string COLUMN_GEOPRIMITIVE_TYPE = "primitive";
            public static readonly string COLUMN_DESCRIPTION = "description";
            public static readonly string COLUMN_PREFIX = "prefix";
            public static readonly string COLUMN_ATTRIBUTE_LIST_ID = "attribute_list_id";
            public static readonly string COLUMN_MATCH_GROUP_ID = "match_group_id";
            public static readonly string COLUMN_INSERT_AFTER = "insert_after";

            // Line Geometry Primitive Data Types
            public static readonly string COLUMN_LINE_SEGMENT = "SEGMENT";      // 2  D
            public static readonly string COLUMN_LINE_POLYVERTEX = "POLY";      // 2  D
            public static readonly string COLUMN_LINE_SPATIALARC = "ARC";       // 2  D
            public static readonly string COLUMN_LINE_INTERVAL = "INTERVAL";    // 3  D
            public static readonly string COLUMN_LINE_COMPOSITE = "COMPOSITE";  // 3  D
            public static readonly string COLUMN_LINE_DEPTHVERT = "DEPTH";      // 3  D
            public static readonly string COLUMN_LINE_DEPTHSPLINE = "SPLINE";   // 3+ D

            // File Type
            public static readonly string ASCII_FILE = ".dhf";
            public static readonly string BINARY_FILE = ".ddh";
            public static readonly string SURPAC_FILE = ".dat";

            public static readonly string NOT_FOUND = "notfound";

            public static readonly string ASCII_SEPERATOR_KEY_VALUE = "#";
            public static readonly string ASCII_SEPERATOR_KEY_ARGUMENT = "|";

            // Drillhole properties
            public static readonly string ASCII_NAME = "name";
            public static readonly string ASCII_CREATEDDATE = "createddate";
            public static readonly string ASCII_UPDATEDDATE = "updateddate";
            public static readonly string ASCII_TYPE = "type";
            public static readonly string ASCII_DESCRIPTION = "description";
            public static readonly string ASCII_PREFIX = "prefix";
            public static readonly string ASCII_MATCHLISTID = "matchlistid";
            public static readonly string ASCII_ID = "id";

            // line data
            public static readonly string ASCII_FEATURE_NAME = "feature_name";
            public static readonly string ASCII_IJ_CENTRE_X = "ij_centre_x";
            public static readonly string ASCII_IJ_CENTRE_Y = "ij_centre_y";
            public static readonly string ASCII_IJ_RADIUS = "ij_radius";
            public static readonly string ASCII_IJ_TEXT = "ij_text";
            public static readonly string ASCII_IJ_LIST = "ij_list";

            // Datasheet table
            public static readonly string TYPE_VALUE_TEXT = "8";
            public static readonly string TYPE_VALUE_INTEGER = "16";
            /// <summary>
            /// Create_Attribute_Line converts TYPE_VALUE_DOUBLE with Convert.ToInt32 and casts it
            /// to AttributeDataType for each recognized geometry primitive.
            /// </summary>
            public static readonly string TYPE_VALUE_DOUBLE = "17";

            // LineGeometryType
            public static readonly string TYPE_SPATIALARC = "Spatial Arc";
            /// <summary>
            /// Create_Attribute_Line matches geometry primitives against these display names, not
            /// against the upper-case COLUMN_LINE_ names, and the comparison is case-sensitive.
            /// </summary>
            public static readonly string TYPE_SEGMENT = "Segment";
            public static readonly string TYPE_POLYVERTEX = "PolyVertex";
            public static readonly string TYPE_INTERVAL = "Interval";
            public static readonly string TYPE_COMPOSITE = "Composite";
            public static readonly string TYPE_DEPTHVERT = "Depth Vertex";
            public static readonly string TYPE_DEPTHSPLINE = "Depth Spline";
            public static readonly string TYPE_INDEX = "Index into Datasheet";
            public static readonly string TYPE_DEFAULT = "8";                                   // Text

            // Defines
            public static readonly string ATTRIBUTE = "attribute";
            public static readonly string DATASHEET = "datasheet";

            //Json
            public static readonly string JSON_PATH = @"\home\drillhole.json";
            public static readonly string JSON_BASE_PATH = @"\.json";
            /// <summary>
            /// The loaders append this to a collection folder and replace backslashes with the
            /// platform separator; Create_Attribute_Collection trims the backslash before
            /// Path.Combine instead.
            /// </summary>
            public static readonly string JSON_ATTRIBUTE_PATH = @"\attributes.json";
            public static readonly string JSON_DATASHEET_PATH = @"\datasheet.json";
            /// <summary>
            /// Appended to a folder, this gives a file named .json inside it;
            /// Find_Collection_Filepath and CreateCollectionDirectoriesAndFiles use it that way.
            /// </summary>
            public static readonly string JSON_EXT_PATH = @"\.json";
            /// <summary>
            /// DrillholeLineFile.Load appends this to its folder path.
            /// </summary>
            public static readonly string JSON_LINE_PATH = @"\lines.json";

            //Backwards compatible files
            public static readonly string PROJECT_LIST = @"home\lanbedex.lst";
            public static readonly string DRILLHOLE_DRILLHOLE_FILE = "drillholes.dhb";
            public static readonly string DRILLHOLE_HEAD_FILE = "drillheads.dhf";
            public static readonly string DATA_FILE = @"\data";

            // Backup files
            public static readonly string MAP_ID = "mapId";
            public static readonly string COPY = "-COPY-";
            public static readonly string COLLECTION_IDS = "collectionIds";
            public static readonly string SEMICOLON = ";";

            /// <summary>
            /// Turns a condition into a status code. A true condition gives condition_code_success_
            /// and true. Otherwise the result is false, and condition_code_valid_ is passed out
            /// unless it equals the error code or SERVICE_SUCCESS, in which case the error code is
            /// passed out. With success 0, valid 1 and error 2, a false condition gives 1; with
            /// valid 0 it gives 2.
            /// </summary>
            public static bool Status_Check(bool condition_, ulong condition_code_success_, ulong condition_code_valid_, ulong condition_code_error_, out ulong condition_code_out_)
            {
                if (condition_)
                {
                    condition_code_out_ = condition_code_success_;
                    return true;
                }

                if (condition_code_valid_ == condition_code_error_)
                {
                    condition_code_out_ = condition_code_error_;
                    return false;
                }

                // This keeps a failed check from passing out SERVICE_SUCCESS (0); the error code
                // goes out instead.
                if (condition_code_valid_ == DrillholeConstants.SERVICE_SUCCESS)
                {
                    condition_code_out_ = condition_code_error_;
                    return false;
                }

                condition_code_out_ = condition_code_valid_;
                return false;
            }

            /// <summary>
            /// Creates an attribute appropriate for a line column instance.
            /// This is not currently fully implemented and may not support more advanced line formats.
            /// </summary>
            /// <param name="attribute_name_"></param>
            /// <param name="attribute_read_only_"></param>
            /// <param name="graph_"></param>
            /// <param name="attribute_type_"></param>
            /// <param name="geometry_primitive_"></param>
            /// <param name="description_"></param>
            /// <param name="prefix_"></param>
            /// <param name="attribute_list_id_"></param>
            /// <param name="matchlist_id_"></param>
            /// <param name="insertafter_id_"></param>
            /// <param name="new_attribute_"></param>
            /// <returns></returns>
            public static ulong Create_Attribute_Line(string attribute_name_, bool attribute_read_only_, bool graph_, string attribute_type_, string geometry_primitive_, string description_, string prefix_, ulong attribute_list_id_, ulong matchlist_id_, ulong insertafter_id_, out Attribute new_attribute_)
            {
                new_attribute_ = null;

                if (attribute_name_.Length == 0)
                {
                    // An empty name is replaced using the list id, so list id 7 gives Attribute_7.
                    // A null name throws NullReferenceException on Length.
                    attribute_name_ = $"Attribute_{attribute_list_id_}";
                }

                new_attribute_ = new Attribute();
                new_attribute_.Name = attribute_name_;
                // These eight keys and the primitive key added below are all distinct, so Add
                // never meets a duplicate on the fresh Attribute.
                new_attribute_.Properties.Add(ASCII_ID, attribute_list_id_.ToString());
                new_attribute_.Properties.Add(ASCII_MATCHLISTID, matchlist_id_.ToString());
                // The update and creation stamps use UtcNow with the fourteen-digit yyyyMMddHHmmss
                // pattern.
                new_attribute_.Properties.Add(ASCII_UPDATEDDATE, DateTime.UtcNow.ToString(DrillholeConstants.DATETIME_FORMAT));
                new_attribute_.Properties.Add(ASCII_CREATEDDATE, DateTime.UtcNow.ToString(DrillholeConstants.DATETIME_FORMAT));
                new_attribute_.Properties.Add(ASCII_DESCRIPTION, description_);
                new_attribute_.Properties.Add(ASCII_PREFIX, prefix_);
                new_attribute_.Properties.Add("linetype", attribute_type_);
                // linetype and geometryprimitive keep the raw inputs, while the primitive key
                // below records the resolved name. An empty input is therefore stored as empty
                // here but as Spatial Arc there.
                new_attribute_.Properties.Add("geometryprimitive", geometry_primitive_);

                //Complex Attribute
                if (attribute_type_.Length > 0)
                {
                    // Spatial ARC                  (x,y)
                    if (geometry_primitive_.Length == 0 || geometry_primitive_ == TYPE_SPATIALARC)
                    {
                        // An empty primitive defaults to Spatial Arc. With no line type at all
                        // this whole block is skipped, Type keeps its default and the method still
                        // reports success.
                        new_attribute_.Properties.Add(COLUMN_GEOPRIMITIVE_TYPE, TYPE_SPATIALARC);
                        // TYPE_VALUE_DOUBLE is the text 17, which Convert.ToInt32 turns into 17
                        // before the enum cast; each recognized primitive gets this same type.
                        new_attribute_.Type = (AttributeDataType)Convert.ToInt32(TYPE_VALUE_DOUBLE);

                    }
                    else if (geometry_primitive_ == TYPE_SEGMENT)
                    {
                        // Segment                      (c,n)
                        new_attribute_.Properties.Add(COLUMN_GEOPRIMITIVE_TYPE, TYPE_SEGMENT);
                        new_attribute_.Type = (AttributeDataType)Convert.ToInt32(TYPE_VALUE_DOUBLE);
                    }
                    else if (geometry_primitive_ == TYPE_POLYVERTEX)
                    {
                        // Polyvertex                   (x,y)
                        new_attribute_.Properties.Add(COLUMN_GEOPRIMITIVE_TYPE, TYPE_POLYVERTEX);
                        new_attribute_.Type = (AttributeDataType)Convert.ToInt32(TYPE_VALUE_DOUBLE);
                    }
                    else if (geometry_primitive_ == TYPE_INTERVAL)
                    {
                        // Interval
                        new_attribute_.Properties.Add(COLUMN_GEOPRIMITIVE_TYPE, TYPE_INTERVAL);
                        new_attribute_.Type = (AttributeDataType)Convert.ToInt32(TYPE_VALUE_DOUBLE);
                    }
                    else if (geometry_primitive_ == TYPE_COMPOSITE)
                    {
                        // Composite                    (from, to) 
                        new_attribute_.Properties.Add(COLUMN_GEOPRIMITIVE_TYPE, TYPE_COMPOSITE);
                        new_attribute_.Type = (AttributeDataType)Convert.ToInt32(TYPE_VALUE_DOUBLE);
                    }
                    else if (geometry_primitive_ == TYPE_DEPTHVERT)
                    {
                        //Depth Vertex                  (d)
                        new_attribute_.Properties.Add(COLUMN_GEOPRIMITIVE_TYPE, TYPE_DEPTHVERT);
                        new_attribute_.Type = (AttributeDataType)Convert.ToInt32(TYPE_VALUE_DOUBLE);
                    }
                    else if (geometry_primitive_ == TYPE_DEPTHSPLINE)
                    {
                        // Depth Spline
                        new_attribute_.Properties.Add(COLUMN_GEOPRIMITIVE_TYPE, TYPE_DEPTHSPLINE);
                        new_attribute_.Type = (AttributeDataType)Convert.ToInt32(TYPE_VALUE_DOUBLE);
                    }
                    else
                    {
                        // Invalid
                        return DrillholeConstants.SERVICE_INVALID_PARAMETER;
                    }
                }
                // Reached for an empty line type or a recognized primitive. A primitive such as
                // SEGMENT, which differs in case from Segment, returns SERVICE_INVALID_PARAMETER
                // (2) earlier, after new_attribute_ was already filled. The out value alone
                // therefore does not show whether the primitive was accepted.
                return DrillholeConstants.SERVICE_SUCCESS;
            }

            /// <summary>
            /// Appends a location as text values in a fixed order: easting, northing, elevation,
            /// and then a name. The name is taken from the location's name property or, when that
            /// property is absent, from the writer's next unique id as text.
            /// </summary>
            public static ulong Write_Location_Text(DrillholeStringWriter write_, Location location_)
            {
                write_.Append_Value(location_.Easting);
                write_.Append_Value(location_.Northing);
                write_.Append_Value(location_.Elevation);

                // write in reverse order, so it is compatible with the original binary file format.
                if (location_.Properties.ContainsKey(DrillholeUtils.ASCII_NAME))
                {
                    // The name property takes precedence over a generated id, so a location whose
                    // name is DH1 writes DH1 last.
                    write_.Append_Value(location_.Properties[DrillholeUtils.ASCII_NAME]);
                }
                else
                {
                    write_.Append_Value(write_.Next_Unique_ID().ToString());
                }

                return DrillholeConstants.SERVICE_SUCCESS;
            }

            /// <summary>
            /// Extends the first overload with a depth, passed together with the elevation, and a
            /// measurement time, both placed between the coordinates and the name.
            /// </summary>
            public static ulong Write_Location_Text(DrillholeStringWriter write_, Location location_, double depth_, DateTime measurement_date_time_)
            {
                write_.Append_Value(location_.Easting);
                write_.Append_Value(location_.Northing);
                write_.Append_Value(location_.Elevation);
                write_.Append_Value(depth_, location_.Elevation);
                write_.Append_Value(measurement_date_time_);

                // write in reverse order, so it is compatible with the original binary file format.
                if (location_.Properties.ContainsKey(DrillholeUtils.ASCII_NAME))
                {
                    write_.Append_Value(location_.Properties[DrillholeUtils.ASCII_NAME]);
                }
                else
                {
                    write_.Append_Value(write_.Next_Unique_ID().ToString());
                }

                return DrillholeConstants.SERVICE_SUCCESS;
            }

            /// <summary>
            /// Stores one collection modification: it stamps the transaction on the request, passes
            /// it to Write_Change_Log and returns that method's success. Each Persistance method
            /// that records a change calls this.
            /// </summary>
            public static bool Write_Attribute(TransactionId transaction_, ModifyCollectionRequest command_)
            {
                command_.TransactionId = transaction_;

                if (!Write_Change_Log(transaction_, command_.CollectionId, command_))
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Creates a datasheet into the memory datastructure providing the column name and actual data type.
            /// No error checking is performed.
            /// </summary>
            /// <param name="datasheet_definition_"></param>
            /// <param name="datasheet_id_"></param>
            /// <param name="collection_id_"></param>
            /// <param name="data_collection"></param>
            public static ulong Create_Datasheet(DatasheetDefinition datasheet_definition_, ulong datasheet_id_, CollectionId collection_id_, Collection data_collection )
            {
                //add the datasheet definition
                datasheet_definition_.Properties[DrillholeConstants.DATASHEET_PROPERTY_INDEX] = datasheet_id_.ToString();
                // The id's decimal string is the map key, so id 3 is stored under "3". The indexer
                // replaces an existing entry, which is how Update_Datasheet overwrites, and a null
                // Datasheetcollection throws NullReferenceException.
                data_collection.Datasheetcollection.Datasheetlist[Convert.ToString(datasheet_id_)] = datasheet_definition_.Datasheet;

                // Returns SERVICE_SUCCESS on every path that does not throw.
                return DrillholeConstants.SERVICE_SUCCESS;
            }

            /// <summary>
            /// Gets the next free id after the largest id in the supplied list
            /// </summary>
            /// <param name="input_list_"></param>
            /// <returns></returns>
            public static ulong Get_Id(ICollection<string> input_list_)
            {
                if (input_list_.Count < 1)
                {
                    return 1;
                }

                // max_id starts at 0, so keys that are all zero or all the invalid id still
                // produce 1.
                ulong max_id = 0;

                foreach (string item in input_list_)
                {
                    // Each key must parse as an unsigned number; a key such as "abc" throws
                    // FormatException, which the calling handler's catch reports.
                    ulong id = Convert.ToUInt64(item);
                    if (id == ulong.MaxValue)
                    {
                        // UInt64.MaxValue, the invalid id, is skipped so it never sets the
                        // maximum; the key set {"18446744073709551615"} alone gives 1.
                        continue;
                    }

                    if (id > max_id)
                    {
                        max_id = Convert.ToUInt64(item);
                    }
                }

                // Keys {"1","4","2"} give 5. The maximum is at most UInt64.MaxValue - 1, so the
                // sum cannot wrap; a largest key of UInt64.MaxValue - 1 returns UInt64.MaxValue
                // itself.
                return (max_id + 1);
            }

            /// <summary>
            /// Write Change Log
            /// </summary>
            /// <param name="transaction_"></param>
            /// <param name="collection_id_"></param>
            /// <param name="command_"></param>
            /// <returns></returns>
            public static bool Write_Change_Log(TransactionId transaction_, CollectionId collection_id_, ModifyCollectionRequest command_)
            {
                try
                {
                    //Where do we record the edits?
                    string path = collection_id_.Projectfolder + @"\" + collection_id_.Filename;

                    //lets setup the log scope for the drillholes
                    string data_log_path = DrillholeConstants.DIRECTORY_CHANGE_LOGS + DrillholeConstants.DIRECTORY_DRILLHOLE_LOGS;

                    //if the log scrope doesnt exist, create it
                    string directory_log_path = (path + data_log_path).Replace('\\', Path.DirectorySeparatorChar);
                    // Creating the folder on demand lets the first change to a collection succeed
                    // without a separate setup step.
                    if (!Directory.Exists(directory_log_path))
                    {
                        Directory.CreateDirectory(directory_log_path);
                    }

                    //get the date time and setup a disambiguation
                    string ticks = DateTime.Now.Ticks.ToString();

                    // Ticks count 100-nanosecond intervals of the local clock; FileMode.Create
                    // replaces an existing file of the same name.
                    string filename_changelog = Path.Combine(directory_log_path, ticks);

                    // Add the transaction info into the message
                    command_.TransactionId = transaction_;

                    // the change log file name
                    string file = filename_changelog + DrillholeConstants.EXT_STREAM;

                    // write the serialized message to the file.
                    FileStream fs = new FileStream(file, FileMode.Create);
                    // WriteTo with a Stream is the Google.Protobuf extension that writes the
                    // binary message encoding, not JSON.
                    command_.WriteTo(fs);
                    fs.Close();
                }
                catch (Exception)
                {
                    // The failure is swallowed and reported only through the return value.
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Adds the message and the error list to the response messages
            /// </summary>
            /// <param name="response"></param>
            /// <param name="message"></param>
            /// <param name="error_list"></param>
            public static bool Add_Error_List_Response(ref ExecuteCommandResponse response, string message, List<string> error_list)
            {
                //Setup the util
                bool success = false;
                // The message is followed by a blank line and then one error per line, so Failed
                // with errors a and b becomes Failed, two line feeds, a, a line feed, b and a
                // final line feed.
                string data_message = message + "\n\n";
                try
                {
                    // An empty list adds nothing and returns false; a null list throws inside the
                    // try and also returns false.
                    if (error_list.Count != 0)
                    {
                        foreach (string error in error_list)
                        {
                            // add next error to the file
                            data_message = data_message + error + "\n";
                        }

                        //add the files not deleted message and stream to the response
                        AttributeValue error_value = new AttributeValue();
                        error_value.StringValue = data_message;
                        // The whole text goes into a single AttributeValue appended to the
                        // response messages.
                        response.Messages.Add(error_value);

                        success = true;
                    }
                }
                catch (Exception)
                {
                }
                return success;
            }

            /// <summary>
            /// Converts the supplied google data type to a byte array
            /// </summary>
            /// <param name="t_data_"></param>
            /// <returns></returns>
            public static ByteString Data_To_Blob(ref IMessage t_data_)
            {
                // Serializes the message to its binary protobuf encoding; the ref parameter is
                // only read.
                ByteString blob = t_data_.ToByteString();

                return blob;
            }

            /// <summary>
            /// Converts the supplied byte array to the type of the supplied message
            /// </summary>
            /// <param name="t_data_"></param>
            /// <param name="command_"></param>
            /// <returns></returns>
            public static object Data_From_Blob(IMessage t_data_, ByteString command_)
            {
                // The passed instance only supplies its type's descriptor. A new message of that
                // type is parsed from the bytes and returned, t_data_ is left untouched, and
                // malformed bytes throw InvalidProtocolBufferException.
                IMessage desc = t_data_.Descriptor.Parser.ParseFrom(command_);

                return desc;
            }
        }
    }
}
