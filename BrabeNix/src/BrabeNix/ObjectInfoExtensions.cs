/*
 * Turns an ObjectInfo into a publish Entity that carries only metadata. Name fills both Name and
 * Description, LastModified becomes a UTC Timestamp, and size and type are left out.
 */
using Hub.Api.Mm.V1.Publish;
using Google.Protobuf.WellKnownTypes;

namespace BrabeNix
{
    public static class ObjectInfoExtensions
    {
        public static Entity ToEntity(this ObjectInfo objectInfo) => 
            new Entity
            {
                Metadata = new EntityMetadata
                {
                    Name = objectInfo.Name,
                    Description = objectInfo.Name,
                    Timestamp = Timestamp.FromDateTime(objectInfo.LastModified.UtcDateTime)
                }
            };
    }
}
