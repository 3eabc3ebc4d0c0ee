/*
 * Contract for checking entities out with a comment, checking them back in, and reading their
 * check-out records, with batch and single-entity forms of each operation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrabeNix.CheckOuts
{
    public interface ICheckOutService
    {
        Task<IEnumerable<CheckOutInfo>> CheckOutEntitiesAsync(IEnumerable<Guid> entityIds, string comment);
        Task<CheckOutInfo> CheckOutEntityAsync(Guid entityId, string comment);
        Task<IEnumerable<Guid>> CheckInEntitiesAsync(IEnumerable<Guid> entityIds);
        Task<Guid?> CheckInEntityAsync(Guid entityId);
        Task<IEnumerable<CheckOutInfo>> GetCheckOutInfosAsync(IEnumerable<Guid> entityIds);
        Task<CheckOutInfo> GetCheckOutInfoAsync(Guid entityId);
    }
}
