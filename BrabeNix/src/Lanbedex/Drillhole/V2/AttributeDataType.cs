/*
 * Protobuf-generated drillhole attribute types. Boolean is zero, so an unset field reads as
 * Boolean, and the numbering differs from ScalarValueType.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace Lanbedex.Drillhole.V2 {

  public enum AttributeDataType {
    [pbr::OriginalName("BOOLEAN")] Boolean = 0,
    [pbr::OriginalName("DOUBLE")] Double = 1,
    [pbr::OriginalName("INTEGER")] Integer = 2,
    [pbr::OriginalName("STRING")] String = 3,
    [pbr::OriginalName("TIMESTAMP")] Timestamp = 4,
    [pbr::OriginalName("REFERENCE")] Reference = 5,
  }

}

#endregion Designer generated code
