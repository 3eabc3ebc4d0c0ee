/*
 * Copies a gRPC User message into a plain UserInfo and parses the user's id into a Guid.
 */
using System;

using Hub.Api.Mm.V1.User;

namespace BrabeNix
{
    public class UserInfo
    {
        public Guid UserId { get; set; }

        public string DisplayName { get; set; }

        public string Email { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Avatar { get; set; }

        public static UserInfo FromGrpcUser(User user)
        {
            // A null user gives null rather than an empty UserInfo.
            if (user is null)
            {
                return null;
            }

            // The TryParse result is ignored. A missing or unparsable id leaves UserId as
            // Guid.Empty instead of failing.
            Guid.TryParse(user.Id?.Id, out var userId);

            return new UserInfo
            {
                UserId = userId,
                DisplayName = user.DisplayName,
                Email = user.Email,
                FirstName = user.FirstName,                
                LastName = user.LastName,                
                Avatar = user.Avatar,                
            };
        }
    }
}
