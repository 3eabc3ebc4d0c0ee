/*
 * Protobuf-generated scalar attribute value types. Each OriginalName keeps the proto name, and
 * zero is Unknown, so an unset field reads as Unknown.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace Hub.Api.Mm.V1.Attribute {

  public enum ScalarValueType {
    [pbr::OriginalName("UNKNOWN")] Unknown = 0,
    [pbr::OriginalName("CHARACTER")] Character = 1,
    [pbr::OriginalName("DOUBLE")] Double = 2,
    [pbr::OriginalName("INTEGER")] Integer = 3,
    [pbr::OriginalName("BOOLEAN")] Boolean = 4,
    [pbr::OriginalName("TIMESTAMP")] Timestamp = 5,
    [pbr::OriginalName("SUBJECT")] Subject = 6,
  }

}

#endregion Designer generated code
