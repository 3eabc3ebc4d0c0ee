/*
 * Protobuf-generated updater choices for staged entities and their references. The proto names are
 * lower case, and zero means no updater in both enums.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace Hub.Api.Mm.V1.Js.Stage {

  public enum EntityUpdater {
    [pbr::OriginalName("no_entity_updater")] NoEntityUpdater = 0,
    [pbr::OriginalName("catalog")] Catalog = 1,
    [pbr::OriginalName("custom")] Custom = 2,
  }

  public enum ReferenceUpdater {
    [pbr::OriginalName("no_reference_updater")] NoReferenceUpdater = 0,
    [pbr::OriginalName("entity")] Entity = 1,
    [pbr::OriginalName("branch")] Branch = 2,
    [pbr::OriginalName("full")] Full = 3,
    [pbr::OriginalName("automatic")] Automatic = 4,
  }

}

#endregion Designer generated code
