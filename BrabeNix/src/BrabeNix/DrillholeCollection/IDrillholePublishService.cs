using Lanbedex.Drillhole.V2;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrabeNix.DrillholeCollection
{
    /// <summary>
    /// Publishes holes into a new drillhole collection or into an existing one.
    /// </summary>
    internal interface IDrillholePublishService
    {
        /// <summary>
        /// Success is reported separately from the returned ids, so callers should check it
        /// before using them.
        /// </summary>
        Task<(CollectionId collection, StateId newState, bool success)> PublishDrillholeCollectionAsync(
            string name, 
            string description,
            Structure structure,
            List<PublishHolesStreamRequest.Types.HoleData> holeDataList,
            CollectionId existingCollectionId);
    }
}
