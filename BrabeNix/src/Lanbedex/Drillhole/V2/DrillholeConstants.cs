/*
 * Gathers the fixed values of the drillhole service: status codes returned by the persistence and
 * handler methods, file extensions and names, property keys, date formats and the change log
 * folder layout. The only logic is collectionSubDirs, which turns the change log folders into a
 * platform path that DrillholeBackup and Persistance create under each collection folder.
 */
using Lanbedex.Drillhole.V2;
using System;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        public static partial class DrillholeConstants
        {
            /// <summary>
            /// SERVICE_SUCCESS (0) is the value the handlers compare persistence results against
            /// before they set Success on their response.
            /// </summary>
            public static readonly UInt64 SERVICE_SUCCESS = 0;
            public static readonly UInt64 SERVICE_DATA_INVALID = 1;

            /// <summary>
            /// Returned by Create_Attribute_Line when the geometry primitive matches none of the
            /// known names.
            /// </summary>
            public static readonly UInt64 SERVICE_INVALID_PARAMETER = 2;
            public static readonly string REQUEST_GENERIC_URL = "";
            public static readonly UInt16 REQUEST_DEFAULT_TIMEOUT_SECS = 120;       // Default timeout
            public static readonly int REQUEST_BUFFER_MAXSIZE = (2024);

            /// <summary>
            /// Same text as DrillholeUtils.SERVICE_NAME and as the name field of Controller.
            /// </summary>
            public static readonly string SERVICE_NAME = "DrillholeService";
            public static readonly string SERVICE_HEADER_NAME = "serviceheader";
            public static readonly UInt16 DRILLHOLE_DRIVER_DEFINE = 01;


            public static readonly UInt16 DRILLHOLE_ATTRIBUTE_MASTER_VERSION = 0;
            public static readonly UInt16 DRILLHOLE_DATA_MASTER_VERSION = 0;

            public static readonly String EMPTY_STRING = "";
            public static readonly String ASCII_DRILLHOLE_EXTENSION = "dhf";
            public static readonly string ASCII_FILE_EXTENSION = ".ascii";
            public static readonly string BINARY_FILE_EXTENSION = ".binary";

            // invalid id
            public static readonly UInt64 DRILLHOLE_INVALID_ID = UInt64.MaxValue;

            /// <summary>
            /// CSV
            /// </summary>
            public static readonly string VALUE_NULL = "null";
            public static readonly string BINARY_DATA_FOLDER = "";
            public static readonly string KEY_BACKGROUND_COLOR = "Background Color";
            public static readonly string KEY_GRID_COLOR = "Grid Color";
            public static readonly string KEY_COLLAR_COLOR = "Collar Color";
            public static readonly string KEY_TRACE_COLOR = "Trace Color";
            public static readonly string KEY_LINE_COLOR = "Line Color";
            public static readonly string PROPERTY_NAME = "name";
            public static readonly string PROPERTY_VALUE_LANBEDEX_BINARY = "lanbedex_binary";
            public static readonly string PROPERTY_VALUE_LANBEDEX_ASCII = "lanbedex_ascii";
            public static readonly string VERSION_01_00_NAME = "drillholesascii.01.00";
            public static readonly string VERSION_BINARY_NAME = "drillholesbinary.00.00";
            public static readonly string CSV_HEADING = "Lanbedex CSV, v1.00\r\n";
            public static readonly string FORMAT_DATE_TIME = "ddMMMyy";
            public static readonly string FORMAT_STANDARD = "q";
            public static readonly int FORMAT_PROPERTY_COUNT = 5;
            public static readonly string KEY_DESCRIPTION = "description";
            public static readonly string KEY_PREFIX = "prefix";
            public static readonly string KEY_LAST_ID = "lastid";
            /// <summary>
            /// A custom numeric format that pads with zeros to five digits, so 42 formats as 00042
            /// and 123456 stays 123456.
            /// </summary>
            public static readonly string KEY_LAST_ID_FORMAT = "00000";
            public static readonly string GUID_NEW = "{00000000-0000-0000-0000-000000000000}";
            public static readonly string KEY_ATTRIBUTE_LIST_ID = "attributelist_id";
            public static readonly string KEY_MATCHING_ID = "matching_id";
            public static readonly string KEY_INSERTAFTER_ID = "insertafter_id";
            public static readonly string LISTOFDEFINITION = "LIST";
            /// <summary>
            /// Used for the createddate and updateddate properties in Create_Attribute_Line, giving
            /// fourteen digits from the year down to the second.
            /// </summary>
            public static readonly string DATETIME_FORMAT = "yyyyMMddHHmmss";
            public static readonly string DATASHEET_PROPERTY_INDEX = "index";
            public static readonly string DATASHEET_PROPERTY_SHEETNAME = "Sheetname";
            public static readonly string DATASHEET_PROPERTY_SHEETDESC = "Sheetdesc";

            // byte rw
            public static readonly char READWRITE_ENDLINE = (char)0xA;
            /// <summary>
            /// Holds the three-character text 0xA, not the line feed stored in READWRITE_ENDLINE.
            /// </summary>
            public static readonly string READWRITE_ENDLINE_STRING = "0xA";

            // grpc end setups
            public static readonly uint GRPC_MAX_RECEIVE_MESSAGE_SIZE = (32 * 1024 * 1024);

            // outline data defines
            public static readonly string OUTLINE_BASE = "_BASE";

            // Indent data to cirly scope
            public static readonly string JSON_ = "_BASE";
            /// <summary>
            /// T and Z are not format specifiers and are copied as literal text, so this pattern
            /// does not itself convert a time to UTC.
            /// </summary>
            public static readonly string DATETIME_FORMAT_ATTRIBUTE = "yyyy-MM-ddTHH:mm:ss.fffZ";

            // Change log folders
            public static readonly string DIRECTORY_CHANGE_LOGS = @"\data\collections";
            public static readonly string DIRECTORY_DRILLHOLE_LOGS = @"\drillholes";
            /// <summary>
            /// Extension of the change log files written by Write_Change_Log; their content is the
            /// binary protobuf encoding of the request, not JSON.
            /// </summary>
            public static readonly string EXT_STREAM = ".jsn";

            //csv extension
            public const string EXT_CSV = ".csv";

            // xml node and attribute names of a drillhole
            public static readonly string DATA_FIELD_DRILLHOLE = "data";
            /// <summary>
            /// This name and the next three are the XML attributes DrillholeCommon reads for
            /// easting, northing, elevation and the update time.
            /// </summary>
            public static readonly string LOCATION_X = "easting";
            public static readonly string LOCATION_Y = "northing";
            public static readonly string LOCATION_ELEVATION = "elevation";
            public static readonly string DATASHEET_LAST_UPDATED = "lastupdated";

            /// <summary>
            /// The folders a collection holds, relative to it: its change log folder
            /// </summary>
            /// <returns></returns>
            public static string[] collectionSubDirs()
            {
                // The two folder constants join to \data\collections\drillholes. Trimming the
                // leading backslash keeps Path.Combine from treating the result as rooted on
                // Windows, and the replace gives data/collections/drillholes on Unix.
                return new string[] { (DIRECTORY_CHANGE_LOGS + DIRECTORY_DRILLHOLE_LOGS).TrimStart('\\').Replace('\\', Path.DirectorySeparatorChar) };
            }
        }
    }
}
