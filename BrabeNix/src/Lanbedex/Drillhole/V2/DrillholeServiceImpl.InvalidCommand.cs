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
        /// Runs the drillhole service when an invalid command is passed
        /// </summary>
        /// <param name="request"></param>
        /// <param name="command"></param>
        /// <returns></returns>
        public ExecuteCommandResponse Invalid_Command(ExecuteCommandRequest request, ServiceCommand command)
        {
            // Depends on Execute having already created data_persistence_. Success stays false for
            // every unrecognised Guid.
            ExecuteCommandResponse response = new ExecuteCommandResponse();
            response.Success = false;

            try
            {
                // Throwing inside the try sends the unknown Guid through Report_Exception, the
                // same reporting used for failures elsewhere.
                throw new Exception($"Invalid Command Encountered. No service implemented for Guid: {command.Guid} ");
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
