/*
 * Turns a drillhole collection into a publishable Entity. The entity carries the collection's name
 * and description, a timestamp taken from the current UTC time, and a dataset marked as a
 * drillhole collection. None of the collection's tables go into the entity. Protobuf's
 * Timestamp.FromDateTime accepts only UTC DateTimes, which DateTime.UtcNow satisfies.
 */
using Google.Protobuf.WellKnownTypes;
using Hub.Api.Mm.V1.Dataset;
using Hub.Api.Mm.V1.Publish;
using System;

namespace BrabeNix.DrillholeCollection
{
    public static class DrillholeCollectionDataExtensions
    {
        public static Entity ToEntity(this DrillholeCollectionData drillholeCollectionData)
        {
            return new Entity
            {
                Metadata = new EntityMetadata
                {
                    Name = drillholeCollectionData.Name,
                    Description = drillholeCollectionData.Description,
                    Timestamp = Timestamp.FromDateTime(DateTime.UtcNow)
                },
                Dataset = new Dataset
                {
                    DatasetInfo = new DatasetInfo
                    {
                        Type = DatasetType.DrillholeCollection
                    },
                    Type = DatasetType.DrillholeCollection
                }
            };
        }
    }
}
