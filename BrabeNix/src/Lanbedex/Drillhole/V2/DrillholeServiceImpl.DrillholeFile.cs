using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using System.IO;
using Google.Protobuf.WellKnownTypes;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        public partial class DrillholeFile
        {
            /// <summary>
            /// This function looks for a project, it tries to locate the exact path, if it cant, it returns false. Uses xml as the
            /// current live file
            /// </summary>
            /// <param name="id_collection_"></param>
            /// <param name="project_path_"></param>
            /// <returns></returns>
            public static bool Find_Collection_Filepath(CollectionId id_collection_, out string project_path_)
            {
                //convert the path to lower for robust searching
                project_path_ = id_collection_.Projectfolder.ToLower();
                if (Directory.Exists(project_path_))
                {
                    project_path_ = id_collection_.Projectfolder + @"\" + id_collection_.Filename + @"\" + id_collection_.Filename + DrillholeUtils.JSON_EXT_PATH;

                    if (File.Exists(project_path_))
                    {
                        return true;
                    }

                    //if we cant find a project - we clear the path for a fresh heads start
                    project_path_ = String.Empty;
                }

                // The basic project path does not exist - so the file must be a detail name or invalid, if the name is truncated, it cannot 
                // cannot be found. Collection name is invalid. return failure
                if (id_collection_.Filename.Length > 0)
                {
                    project_path_ = String.Empty;
                    return false;
                }

                // The collection name is not a file - we now force the collection name into a directory search. If there are multiple directories
                // we attempt to match the directory with the collection name. This means collections are forced unique to each directory and
                // lexors are matched on the directory, not the collection name.

                //convert the path to lower for robust searching
                project_path_ = id_collection_.Projectfolder.ToLower();

                //attempt to open the folder paths
                string[] directories = Directory.GetDirectories(id_collection_.Projectfolder);
                string found_directory = FindCollectionByPulsarId(directories, id_collection_);
                if (found_directory.Length > 0)
                {
                    project_path_ = found_directory;
                    return true;
                }

                // There is no results
                return false;
            }

            public static bool Create_Collection_Filepath(CollectionId id_collection_, out string project_path_)
            {
                //convert the path to lower for robust searching
                project_path_ = id_collection_.Projectfolder.ToLower();
                if (Directory.Exists(project_path_))
                {
                    project_path_ = id_collection_.Projectfolder + @"\" + id_collection_.Filename + @"\" + id_collection_.Filename + DrillholeUtils.JSON_EXT_PATH;

                    return true;
                }
                return false;
            }

            static public string FindCollectionByPulsarId(string[] project_path_, CollectionId id_collection_)
            {
                //Setup
                string project_file = "";

                //Iterate through project paths
                foreach (string path in project_path_)
                {
                    project_file = path + @"\" + id_collection_.Filename + @"\" + id_collection_.Filename + DrillholeUtils.JSON_EXT_PATH;

                    if (File.Exists(project_file))
                    {
                        return path;
                    }
                }

                return "";
            }

            static public List<string> EnumerateCollections(string general_path_, string path_)
            {
                string[] workingDirectories = Directory.GetDirectories(general_path_);
                string[] projDirectories = Directory.GetDirectories(path_);

                List<string> newDirectories = new List<string>();
                List<string> intersect = new List<string>();

                foreach (string name in workingDirectories)
                {
                    newDirectories.Add(name);
                }

                foreach (string name in projDirectories)
                {
                    newDirectories.Add(name);
                }

                foreach (string name in newDirectories)
                {
                    int index = name.LastIndexOf(Path.DirectorySeparatorChar);
                    string newName = name.Substring(index + 1);
                    if (Directory.Exists(Path.Combine(path_, newName)) && Directory.Exists(Path.Combine(general_path_, newName)))
                    {
                        intersect.Add(name);
                    }
                }
                return intersect;
            }

            /// <summary>
            /// Create the valid collection 
            /// </summary>
            /// <param name="id_collection_"></param>
            static public ulong Create_Collection_File(CollectionId id_collection_)
            {
                string project_path = id_collection_.Projectfolder + @"\" + id_collection_.Filename;

                if (!Directory.Exists(project_path))
                {
                    //we need to create the correct path in the collection folder - and for the correct project
                    Directory.CreateDirectory(project_path);
                }

                return DrillholeConstants.SERVICE_SUCCESS;
            }
        }
    }
}
