/*
 * Looks up a stored data map by id and decodes its Collection_Data bytes as a protobuf
 * CollectionData.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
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
            /// Pulls the application specific data from the database
            /// </summary>
            /// <returns></returns>
            internal ulong Get_Data_Map(string map_id, ref CollectionData file_)
            {
                var map_info = javelin_data_context_.Data_Map.Find(map_id);
                // A missing row gives null and DATA_ERROR; a row whose bytes are malformed throws
                // InvalidProtocolBufferException to the caller instead.
                CollectionData file = null == map_info ? null : CollectionData.Parser.ParseFrom(map_info.Collection_Data);
                if (null == file)
                {
                    // On this error path the ref argument keeps the caller's value.
                    return (ulong)ReturnValue.DATA_ERROR;
                }

                // grab the response page
                file_ = file;
                return (ulong)ReturnValue.Data_Success;
            }
        }
    }
}
