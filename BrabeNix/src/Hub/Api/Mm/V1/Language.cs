/*
 * Protobuf-generated language codes with Undefined as zero. Each OriginalName keeps the prefixed
 * proto name.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace Hub.Api.Mm.V1 {

  public enum Language {
    [pbr::OriginalName("LANGUAGE_UNDEFINED")] Undefined = 0,
    [pbr::OriginalName("LANGUAGE_RUSSIAN")] Russian = 1,
    [pbr::OriginalName("LANGUAGE_ENGLISH")] English = 2,
  }

}

#endregion Designer generated code
