/*
 * Builds the protobuf reflection descriptor for the entity event schema, which describes
 * EventMetadata, EntityEvent and the Entity, CheckedOutEvent, CheckedInEvent and
 * VersionPublishedEvent types nested in EntityEvent. A static constructor decodes an embedded
 * base64 descriptor and links it to the Timestamp, Common and Empty descriptors it depends on. It
 * then pairs each message with its CLR type, parser and property names. Every read of Descriptor
 * returns that one shared instance.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Hub.Api.Mm.V1.EntityEvent {
  /// <summary>Holder for reflection information generated from hub/api-remote/entity_event.proto</summary>
  public static partial class EntityEventReflection {
    #region Descriptor
    /// <summary>File descriptor for hub/api-remote/entity_event.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only by the static constructor; because touching Descriptor runs that constructor
    /// first, callers do not see it unset.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once, on first use of the class, so the descriptor is parsed a single
    /// time and shared.
    /// </summary>
    static EntityEventReflection() {
      // The chunks are joined and decoded into the serialized descriptor bytes; they must stay
      // byte-exact, since a stray character makes FromBase64String throw, the static constructor
      // then fails and the class can no longer be used.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiFodWIvYXBpLXJlbW90ZS9lbnRpdHlfZXZlbnQucHJvdG8SGUh1Yi5BcGku",
            "TW0uVjEuRW50aXR5RXZlbnQaH2dvb2dsZS9wcm90b2J1Zi90aW1lc3RhbXAu",
            "cHJvdG8aG2h1Yi9hcGktcmVtb3RlL2NvbW1vbi5wcm90bxobZ29vZ2xlL3By",
            "b3RvYnVmL2VtcHR5LnByb3RvIk8KDUV2ZW50TWV0YWRhdGESLQoJdGltZXN0",
            "YW1wGAEgASgLMhouZ29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcBIPCgd1c2Vy",
            "X2lkGAIgASgJIvoFCgtFbnRpdHlFdmVudBJACg5ldmVudF9tZXRhZGF0YRgB",
            "IAEoCzIoLkh1Yi5BcGkuTW0uVjEuRW50aXR5RXZlbnQuRXZlbnRNZXRhZGF0",
            "YRInCgVub19vcBgKIAEoCzIWLmdvb2dsZS5wcm90b2J1Zi5FbXB0eUgAElkK",
            "EXZlcnNpb25fcHVibGlzaGVkGAsgASgLMjwuSHViLkFwaS5NbS5WMS5FbnRp",
            "dHlFdmVudC5FbnRpdHlFdmVudC5WZXJzaW9uUHVibGlzaGVkRXZlbnRIABJN",
            "CgtjaGVja2VkX291dBgMIAEoCzI2Lkh1Yi5BcGkuTW0uVjEuRW50aXR5RXZl",
            "bnQuRW50aXR5RXZlbnQuQ2hlY2tlZE91dEV2ZW50SAASSwoKY2hlY2tlZF9p",
            "bhgNIAEoCzI1Lkh1Yi5BcGkuTW0uVjEuRW50aXR5RXZlbnQuRW50aXR5RXZl",
            "bnQuQ2hlY2tlZEluRXZlbnRIABowCgZFbnRpdHkSEQoJZW50aXR5X2lkGAEg",
            "ASgJEhMKC2VudGl0eV9uYW1lGAIgASgJGmMKD0NoZWNrZWRPdXRFdmVudBIP",
            "Cgdjb21tZW50GAEgASgJEj8KCGVudGl0aWVzGAIgAygLMi0uSHViLkFwaS5N",
            "bS5WMS5FbnRpdHlFdmVudC5FbnRpdHlFdmVudC5FbnRpdHkaYgoOQ2hlY2tl",
            "ZEluRXZlbnQSDwoHY29tbWVudBgBIAEoCRI/CghlbnRpdGllcxgCIAMoCzIt",
            "Lkh1Yi5BcGkuTW0uVjEuRW50aXR5RXZlbnQuRW50aXR5RXZlbnQuRW50aXR5",
            "GoMBChVWZXJzaW9uUHVibGlzaGVkRXZlbnQSPQoGZW50aXR5GAEgASgLMi0u",
            "SHViLkFwaS5NbS5WMS5FbnRpdHlFdmVudC5FbnRpdHlFdmVudC5FbnRpdHkS",
            "KwoJcmVmZXJlbmNlGAIgASgLMhguSHViLkFwaS5NbS5WMS5SZWZlcmVuY2VC",
            "CAoGdXBkYXRlYgZwcm90bzM="));
      // The dependency descriptors resolve the types the schema imports. The GeneratedClrTypeInfo
      // entries are matched to the schema's messages by position, so EventMetadata, EntityEvent
      // and the four types nested in EntityEvent must keep this order. Each string array names a
      // message's properties, and "Update" is the oneof of EntityEvent.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, global::Hub.Api.Mm.V1.Common.CommonReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.EmptyReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.EntityEvent.EventMetadata), global::Hub.Api.Mm.V1.EntityEvent.EventMetadata.Parser, new[]{ "Timestamp", "UserId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.EntityEvent.EntityEvent), global::Hub.Api.Mm.V1.EntityEvent.EntityEvent.Parser, new[]{ "EventMetadata", "NoOp", "VersionPublished", "CheckedOut", "CheckedIn" }, new[]{ "Update" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.EntityEvent.EntityEvent.Types.Entity), global::Hub.Api.Mm.V1.EntityEvent.EntityEvent.Types.Entity.Parser, new[]{ "EntityId", "EntityName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.EntityEvent.EntityEvent.Types.CheckedOutEvent), global::Hub.Api.Mm.V1.EntityEvent.EntityEvent.Types.CheckedOutEvent.Parser, new[]{ "Comment", "Entities" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.EntityEvent.EntityEvent.Types.CheckedInEvent), global::Hub.Api.Mm.V1.EntityEvent.EntityEvent.Types.CheckedInEvent.Parser, new[]{ "Comment", "Entities" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.EntityEvent.EntityEvent.Types.VersionPublishedEvent), global::Hub.Api.Mm.V1.EntityEvent.EntityEvent.Types.VersionPublishedEvent.Parser, new[]{ "Entity", "Reference" }, null, null, null, null)})
          }));
    }
    #endregion
  }
}
#endregion Designer generated code
