/*
 * Protobuf-generated blob states with Unknown as zero. Each OriginalName keeps the proto spelling.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace Hub.Api.Mm.V1.Blob {

  public enum BlobState {
    [pbr::OriginalName("UNKNOWN")] Unknown = 0,
    [pbr::OriginalName("HOT")] Hot = 1,
    [pbr::OriginalName("COLD")] Cold = 2,
    [pbr::OriginalName("ARCHIVED")] Archived = 3,
    [pbr::OriginalName("DELETED")] Deleted = 4,
  }

}

#endregion Designer generated code
