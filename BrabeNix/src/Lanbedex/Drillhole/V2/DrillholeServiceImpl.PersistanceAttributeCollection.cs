using Microsoft.EntityFrameworkCore;
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;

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
            /// When data collections are stored in the database - this will be a live lookup
            /// </summary>
            /// <param name="id_collection_"></param>
            /// <param name="data_collection_"></param>
            /// <returns></returns>
            internal ulong Get_Attribute_Collection(CollectionId id_collection_, ref Collection data_collection_)
            {
                //convert the path to lower for robust searching
                string project_file;
                if (DrillholeFile.Find_Collection_Filepath(id_collection_, out project_file))
                {
                    //This holds a live XML file for backup
                    DrillholeFile.DrillholeXmlFile xmlFileReader = new DrillholeFile.DrillholeXmlFile();

                    //attempt to open the data file associated with this project
                    if (!xmlFileReader.Exists(project_file))
                    {
                        return (ulong)ReturnValue.DATA_ERROR;
                    }

                    try
                    {
                        xmlFileReader.Load(project_file);
                    }
                    catch (Exception error)
                    {
                        Debug.Print(error.Message);
                        return (ulong)ReturnValue.DATA_ERROR;
                    }
                }

                //hand on the collection with its attribute list and its datasheet list
                string collection_path = Path.Combine(id_collection_.Projectfolder, id_collection_.Filename);
                AttributeCollection attribute_collection = new AttributeCollection();
                new DrillholeFile.DrillholeAttributeFile().Load(collection_path, ref attribute_collection);
                DataSheetCollection datasheet_collection = new DataSheetCollection();
                new DrillholeFile.DrillholeDatasheetFile().Load(collection_path, ref datasheet_collection);
                data_collection_.Collectionid = id_collection_;
                data_collection_.Attributecollection = attribute_collection;
                data_collection_.Datasheetcollection = datasheet_collection;

                //if we have reached here - then we have a project, we have an attribute list, we have a datasheet list
                return DrillholeConstants.SERVICE_SUCCESS;
            }
        }
    }
}
