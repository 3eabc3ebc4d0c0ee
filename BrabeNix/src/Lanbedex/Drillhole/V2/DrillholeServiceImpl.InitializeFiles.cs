using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Lanbedex.Drillhole.V2;
using BrabeNix.Common;
using BrabeNix.Abstractions;
using System;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        /// <summary>
        /// Runs the drillhole service to initialize the collection files of a restore path
        /// </summary>
        /// <param name="request"></param>
        /// <param name="command"></param>
        /// <returns></returns>
        public ExecuteCommandResponse Initialize_Files(ExecuteCommandRequest request, ServiceCommand command)
        {
            ExecuteCommandResponse response = new ExecuteCommandResponse();
            response.Success = false;

            try
            {
                string path = request.Options[DrillholeUtils.RESTORE_PATH];
                string map_id = request.Options[DrillholeUtils.MAP_ID];

                CollectionData data_collection_data = new CollectionData();
                ulong result = data_persistence_.Get_Data_Map(map_id, ref data_collection_data);

                if (result != DrillholeConstants.SERVICE_SUCCESS)
                {
                    return response;
                }

                foreach (CollectionId id_collection in data_collection_data.Collectionid)
                {
                    string[] workingDirectories = DrillholeFile.EnumerateCollections(id_collection.Projectfolder, path).ToArray();

                    foreach (string mapdir in workingDirectories)
                    {
                        // open the xml file
                        string file = Path.Combine(mapdir, "collection.xml");

                        //load the xml and find the restore path to compare paths
                        DrillholeFile.DrillholeXmlFile xmlFileReader = new DrillholeFile.DrillholeXmlFile();

                        xmlFileReader.Load(file);

                        string newPath = mapdir;
                        string currentPath = Path.Combine(xmlFileReader.getGuestProjectFolder(), xmlFileReader.getGuestFileName());

                        // if the file is in the restore path, leave it alone
                        if (newPath != currentPath)
                        {
                            xmlFileReader.setHostProjectFolder(path);
                            xmlFileReader.saveXmlFile();
                        }

                        Collection data_collection = new Collection();

                        // try to locate the collection, if error returns an error, create a new one
                        result = data_persistence_.Get_Attribute_Collection(id_collection, ref data_collection);

                        // if there is an eror, create new data collection
                        if (result != DrillholeConstants.SERVICE_SUCCESS)
                        {
                            data_collection = new Collection();
                            id_collection.Projectfolder = path;
                            data_collection.Collectionid = id_collection;
                            data_collection.Attributecollection = new AttributeCollection();
                            data_collection.Datasheetcollection = new DataSheetCollection();
                            result = data_persistence_.Create_Attribute_Collection(data_transaction_, data_collection);
                            if (result != DrillholeConstants.SERVICE_SUCCESS)
                            {
                                continue;
                            }
                        }
                    }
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
