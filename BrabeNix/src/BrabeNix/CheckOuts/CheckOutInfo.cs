/*
 * Converts a gRPC check-out message into a plain CheckOutInfo holding the entity, the holding user
 * (only its id is filled in), the comment and time, and whether check-in and publish are allowed.
 * A null message yields null.
 */
using System;
using Grpc.Core;
using Hub.Api.Mm.V1;
using Hub.Api.Mm.V1.CheckOut;
using Hub.Api.Mm.V1.Publish;
using SingleOutcomeResponse = Hub.Api.Mm.V1.SingleOutcomeResponse;

namespace BrabeNix.CheckOuts
{
    public class CheckOutInfo
    {
        public Guid EntityId { get; set; }
        public UserInfo UserInfo { get; set; }
        public string Comment { get; set; }
        public DateTime CheckedOutOn { get; set; }
        public bool CanCheckIn { get; set; }
        public bool CanPublish { get; set; }

        public static CheckOutInfo FromGrpcCheckOut(Hub.Api.Mm.V1.CheckOut.CheckOut checkOut)
        {
            if (checkOut == null) return null;

            // TryParse leaves the Guid as Guid.Empty when the string is not a valid GUID, so a
            // malformed entity or user id gives an empty id instead of an exception.
            Guid.TryParse(checkOut.EntityId, out Guid entityId);
            Guid.TryParse(checkOut.UserId, out Guid userId);
            return new CheckOutInfo
            {
                EntityId = entityId,
                UserInfo = new UserInfo { UserId = userId },
                Comment = checkOut.Comment,
                CheckedOutOn = checkOut.CheckedOutOn?.ToDateTime() ?? default,
                CanCheckIn = checkOut.CanCheckIn,
                CanPublish = checkOut.CanPublish
            };
        }      
    }

}
