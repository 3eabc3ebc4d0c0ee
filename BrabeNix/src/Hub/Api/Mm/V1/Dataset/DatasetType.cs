/*
 * Protobuf-generated dataset kinds with Blob as zero. The numbering differs from NexusDatasetType,
 * where DrillHoleCollection is 3 but here it is 5, so the two can't be cast to each other.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace Hub.Api.Mm.V1.Dataset {

  public enum DatasetType {
    [pbr::OriginalName("BLOB")] Blob = 0,
    [pbr::OriginalName("APPLICATION_SPECIFIC")] ApplicationSpecific = 1,
    [pbr::OriginalName("GEOMETRY_POLYWIREFRAME")] GeometryPolywireframe = 2,
    [pbr::OriginalName("GEOMETRY_POLYPOINT")] GeometryPolypoint = 3,
    [pbr::OriginalName("GEOMETRY_POLYPOLYGON")] GeometryPolypolygon = 4,
    [pbr::OriginalName("DRILLHOLE_COLLECTION")] DrillholeCollection = 5,
  }

}

#endregion Designer generated code
