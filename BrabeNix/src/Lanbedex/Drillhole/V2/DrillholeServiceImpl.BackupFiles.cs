/*
 * Backs up each collection named in the request options, one after another: it loads the
 * collection through the persistence layer, creates a backup folder for it under the backup path,
 * writes its attributes and each datasheet as JSON, then copies the collection's change-log files
 * into that folder. If a collection fails to load, the call stops there and reports failure, and
 * backups already written for earlier collections stay on disk. Any exception is passed to the
 * persistence layer's exception report and also ends in failure.
 */
using Lanbedex.Drillhole.V2;
using BrabeNix.Abstractions;
using System;
using System.IO;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        /// <summary>
        /// Runs the drillhole service to back up the collections named in the options into a backup path
        /// </summary>
        /// <param name="request"></param>
        /// <param name="command"></param>
        /// <returns></returns>
        public ExecuteCommandResponse Backup_Files(ExecuteCommandRequest request, ServiceCommand command)
        {
            // Success starts false, so the early return and the catch path both report failure; it
            // becomes true only once every collection has been written.
            ExecuteCommandResponse response = new ExecuteCommandResponse();
            response.Success = false;

            try
            {
                string path = request.Options[DrillholeUtils.BACKUP_PATH];
                // Empty entries are dropped, so an empty list or a trailing separator adds no
                // collection; a list with no names runs no loop and the call succeeds without
                // writing anything.
                string[] collection_names = request.Options[DrillholeUtils.COLLECTION_IDS].Split(DrillholeUtils.SEMICOLON, StringSplitOptions.RemoveEmptyEntries);
                // The leading backslash is trimmed so that Path.Combine treats the folder as
                // relative instead of rooted (a rooted second part would discard the first), and
                // backslashes become the platform separator.
                string log_folder = (DrillholeConstants.DIRECTORY_CHANGE_LOGS + DrillholeConstants.DIRECTORY_DRILLHOLE_LOGS).TrimStart('\\').Replace('\\', Path.DirectorySeparatorChar);

                foreach (string collection_name in collection_names)
                {
                    CollectionId id_collection = new CollectionId();
                    id_collection.Filename = collection_name;
                    id_collection.Projectfolder = request.Options[DrillholeUtils.PROJECT_FOLDER];
                    id_collection.Projectid = request.Options[DrillholeUtils.PROJECT_ID];

                    Collection data_collection = new Collection();
                    // data_collection is filled through the ref argument; any result other than
                    // SERVICE_SUCCESS ends the whole request, not just this collection.
                    ulong result = data_persistence_.Get_Attribute_Collection(id_collection, ref data_collection);
                    if (result != DrillholeConstants.SERVICE_SUCCESS)
                    {
                        return response;
                    }

                    // an earlier backup stays: the new one is a copy beside it
                    CollectionId id_backup = id_collection.Clone();
                    if (Directory.Exists(Path.Combine(path, collection_name)))
                    {
                        // The backup name gets COPY and the current time in DATETIME_FORMAT
                        // appended, so an earlier backup folder of the same name is not
                        // overwritten.
                        id_backup.Filename = collection_name + DrillholeUtils.COPY + DateTime.Now.ToString(DrillholeConstants.DATETIME_FORMAT);
                    }
                    // The backup id is passed here, not the source id, so the folders are created
                    // under the possibly renamed name.
                    DrillholeFile.DrillholeBackup.CreateCollectionDirectoriesAndFiles(id_backup, data_collection, path);

                    // This must use the same name as the folders created above, or the JSON files
                    // land outside them.
                    string backup_folder = Path.Combine(path, id_backup.Filename);
                    DrillholeFile.DrillholeDump.Dump_Attributes_Json(data_collection.Attributecollection, Path.Combine(backup_folder, DrillholeUtils.JSON_ATTRIBUTE_PATH.TrimStart('\\')));
                    foreach (var datasheet in data_collection.Datasheetcollection.Datasheetlist)
                    {
                        // Each datasheet is written to its own file, named from the DATASHEET
                        // prefix, the sheet's key and the JSON extension.
                        DrillholeFile.DrillholeBackup.Backup_Datasheet_Json(datasheet.Value, Path.Combine(backup_folder, DrillholeUtils.DATASHEET + datasheet.Key + DrillholeUtils.JSON_EXT_PATH.TrimStart('\\')));
                    }

                    // the changes of the collection are its change log entries
                    string collection_logs = Path.Combine(id_collection.Projectfolder, id_collection.Filename, log_folder);
                    // A collection with no change-log folder is still backed up, just without
                    // logs.
                    if (Directory.Exists(collection_logs))
                    {
                        foreach (string file in Directory.GetFiles(collection_logs))
                        {
                            // File.Copy without an overwrite flag throws when the target exists;
                            // the exception reaches the catch and the request fails.
                            File.Copy(file, Path.Combine(backup_folder, log_folder, Path.GetFileName(file)));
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
