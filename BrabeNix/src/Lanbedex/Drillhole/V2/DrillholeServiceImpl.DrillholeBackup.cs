using Lanbedex.Drillhole.V2;
using Google.Protobuf.WellKnownTypes;
using Newtonsoft.Json;
using System.IO.Compression;
using System.Linq;
using System.IO;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        /// <summary>
        /// DrillholeFile class
        /// </summary>
        public partial class DrillholeFile
        {
            /// <summary>
            /// Backup class
            /// </summary>
            public static class DrillholeBackup
            {
                /// <summary>
                /// Function to create Directories and Files for a collection
                /// </summary>
                /// <param name="id_collection">Id_Collection of collection</param>
                /// <param name="data_collection">Collection data</param>
                /// <param name="path">Path to save folders/files to</param>
                static public void CreateCollectionDirectoriesAndFiles(CollectionId id_collection, Collection data_collection, string path)
                {
                    //Create the directory
                    string fullPath = Path.Combine(path, id_collection.Filename);
                    Directory.CreateDirectory(fullPath);

                    //Create the subdirectories
                    string[] subDirs = DrillholeConstants.collectionSubDirs();

                    //Iterate through sub directories and create them in the new directory
                    foreach (string subDir in subDirs)
                    {
                        string subDirPath = Path.Combine(fullPath, subDir);
                        Directory.CreateDirectory(subDirPath);
                    }

                    //Create files and save data into them
                    string json_attribute_file = (fullPath + DrillholeUtils.JSON_EXT_PATH).Replace('\\', Path.DirectorySeparatorChar);
                    data_collection.Collectionid = id_collection;
                    File.WriteAllText(json_attribute_file, data_collection.ToString());
                }
                static public void Backup_Datasheet_Json(DataSheet collection, string file_path)
                {
                    // convert to json
                    var data = JsonConvert.SerializeObject(collection.Datasheet);

                    // write the specified path
                    System.IO.File.WriteAllText(file_path, data);
                }

                /// <summary>
                /// Read from a datasheet
                /// </summary>
                /// <param name="file_path"></param>
                /// <param name="collection_name_"></param>
                /// <param name="collection_"></param>
                /// <returns></returns>
                static public bool Read_From_Datasheets(string file_path, string collection_name_, ref DataSheetCollection collection_)
                {
                    return false;
                }
            }
        }
    }
}
