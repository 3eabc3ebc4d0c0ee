/*
 * Receives every command for the drillhole service and routes it by the command GUID. Execute
 * first builds the per-request state the handlers depend on: a Persistance over the request's
 * datasource, with its Start registration, and a TransactionId naming the user, computer, map and
 * client. It then calls the matching handler. The handlers read data_transaction_ and
 * data_persistence_, so they must run after this setup within the same Execute call.
 */
using Grpc.Core;
using Lanbedex.Drillhole.V2;
using Google.Protobuf.WellKnownTypes;
using BrabeNix.Abstractions;
using System;
using System.Threading;
using System.Threading.Tasks;
using BrabeNix.Common;

namespace Lanbedex.Drillhole.V2
{
    public partial class DrillholeServiceImpl : DrillholeService.DrillholeServiceBase
    {
        /// <summary>
        /// Data transaction. Contains information about the user, computer and other details surrounding the backup.
        /// </summary>
        private TransactionId data_transaction_ = default;

        /// <summary>
        /// The host holds the BrabeNix Configuration information
        /// </summary>
        private IHost host_ = default;

        /// <summary>
        /// The persistence component. This handles all persistence for interrogation commands.
        /// </summary>
        private Persistance data_persistence_ = default;

        /// <summary>
        /// Execute command
        /// This handles any command passed from the API
        /// </summary>
        /// <param name="host"></param>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public Task<ExecuteCommandResponse> Execute(IHost host, ExecuteCommandRequest request, CancellationToken cancellationToken)
        {
            // Set up the server function
            host_ = host;
            // Success starts false, so an exception thrown during setup returns a failed response
            // instead of faulting the task.
            ExecuteCommandResponse result = new ExecuteCommandResponse();
            result.Success = false;

            try
            {
                #region initialize_transaction
                //lets see what the datasource connectionstring looks like
                DatasourceInfo datasource = request.Processinfo.Datasource;
                ServiceCommand service_command = request.Processinfo.ServiceCommand;

                //Create the data persistence context
                data_persistence_ = new Persistance(request.Processinfo.Datasource);
                // Start registers the current user, machine and client version in the database and
                // saves them, so each Execute reaches the database before any command runs.
                data_persistence_.Start();

                data_transaction_ = new TransactionId();
                // User and computer come from the request's server credentials, not from the
                // process environment that Start uses.
                data_transaction_.User = request.Processinfo.ServerCredentials.UserInfo.UserId;
                data_transaction_.Computer = request.Processinfo.ServerCredentials.ComputerInfo.ComputerName;
                // The map id is read only when the computer properties are non-empty; properties
                // that exist but lack mapId make the lookup throw, which leaves Success false.
                // With no properties, the map id is nomap.
                if (request.Processinfo.ServerCredentials.ComputerInfo.Properties.Keys.Count > 0)
                {
                    data_transaction_.Mapid = request.Processinfo.ServerCredentials.ComputerInfo.Properties[DrillholeUtils.MAP_ID];
                }
                else
                {
                    data_transaction_.Mapid = "nomap";
                }
                // Client system and version come from NexusConstants, the same pair Start looks up
                // in Application_Version.
                data_transaction_.Clientsystem = NexusConstants.CLIENT_SYSTEM;
                data_transaction_.Clientversion = NexusConstants.CLIENT_VERSION;
                #endregion

                // GUIDs are compared as exact strings, so a command sent in another letter case
                // reaches Invalid_Command.
                if (request.Processinfo.ServiceCommand.Guid == DrillholeUtils.SRVCMD_INPUT_ATTRIBUTE)
                {
                    result = Input_Attribute(request, request.Processinfo.ServiceCommand);
                }
                else if (request.Processinfo.ServiceCommand.Guid == DrillholeUtils.SRVCMD_INPUT_DATASHEET)
                {
                    result = Input_Datasheet(request, request.Processinfo.ServiceCommand);
                }
                else if (request.Processinfo.ServiceCommand.Guid == DrillholeUtils.SRVCMD_REMOVE_ATTRIBUTE)
                {
                    result = Remove_Attribute(request, request.Processinfo.ServiceCommand);
                }
                else if (request.Processinfo.ServiceCommand.Guid == DrillholeUtils.SRVCMD_UPDATE_ATTRIBUTE)
                {
                    result = Update_Attribute(request, request.Processinfo.ServiceCommand);
                }
                else if (request.Processinfo.ServiceCommand.Guid == DrillholeUtils.SRVCMD_REMOVE_DATASHEET)
                {
                    result = Remove_DataSheet(request, request.Processinfo.ServiceCommand);
                }
                else if (request.Processinfo.ServiceCommand.Guid == DrillholeUtils.SRVCMD_UPDATE_DATASHEET)
                {
                    result = Update_DataSheet(request, request.Processinfo.ServiceCommand);
                }
                else if (request.Processinfo.ServiceCommand.Guid == DrillholeUtils.SRVCMD_UPDATE_DESCRIPTION)
                {
                    result = Update_Description(request, request.Processinfo.ServiceCommand);
                }
                else if (request.Processinfo.ServiceCommand.Guid == DrillholeUtils.SRVCMD_INITIALIZE_FILES)
                {
                    // Initialize_Files reads the map id from its own mapId option instead of from
                    // the transaction.
                    result = Initialize_Files(request, request.Processinfo.ServiceCommand);
                }
                else if (request.Processinfo.ServiceCommand.Guid == DrillholeUtils.SRVCMD_BACKUP_FILES)
                {
                    result = Backup_Files(request, request.Processinfo.ServiceCommand);
                }
                else
                {
                    // Any unmatched GUID ends here; Invalid_Command reports it and returns Success
                    // false.
                    result = Invalid_Command(request, request.Processinfo.ServiceCommand);
                }
            }
            catch (Exception exception)
            {
                //report exceptions to the database
                data_persistence_?.Report_Exception(exception);
            }
            // The null-conditional report above covers failures that happen before
            // data_persistence_ exists, such as a missing Processinfo. The returned task is always
            // already completed.
            return Task.FromResult(result);
        }
    }
}
