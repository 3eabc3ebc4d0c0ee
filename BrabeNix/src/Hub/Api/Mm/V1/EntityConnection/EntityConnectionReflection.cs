/*
 * Builds the protobuf file descriptor for the connection messages once, then serves it through a
 * read-only static property. The static constructor decodes embedded descriptor bytes and links
 * them to the entity-event descriptor it depends on. It then binds seven generated message types
 * to their parsers and property names. The message classes find their own metadata by reading
 * MessageTypes at fixed indices (0 for OpenConnectionRequest, 1 for AddConnectionEntitiesRequest,
 * 2 for RemoveConnectionEntitiesRequest), so the descriptor must exist before any of them asks.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Hub.Api.Mm.V1.EntityConnection {

  /// <summary>Holder for reflection information generated from hub/api-remote/entity_connection.proto</summary>
  public static class EntityConnectionReflection {

    #region Descriptor
    /// <summary>File descriptor for hub/api-remote/entity_connection.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The static constructor runs before this getter first returns, so the message classes never
      // see the field unset.
      get { return descriptor; }
    }
    /// <summary>
    /// The static constructor is the only place that assigns this field, and it does so once.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// This runs once per app domain, before the class is first used. If it throws, for example on
    /// bad Base64 or a malformed descriptor, later accesses raise TypeInitializationException, and
    /// every message type here that reads the descriptor stops working.
    /// </summary>
    static EntityConnectionReflection() {
      // The chunks are concatenated and then decoded as one Base64 text. Convert.FromBase64String
      // throws FormatException on an invalid character or a bad length, so any edit must keep the
      // combined string valid Base64.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiZodWIvYXBpLXJlbW90ZS9lbnRpdHlfY29ubmVjdGlvbi5wcm90bxIeSHVi",
            "LkFwaS5NbS5WMS5FbnRpdHlDb25uZWN0aW9uGiFodWIvYXBpLXJlbW90ZS9l",
            "bnRpdHlfZXZlbnQucHJvdG8iQgoVT3BlbkNvbm5lY3Rpb25SZXF1ZXN0EhUK",
            "DWNvbm5lY3Rpb25faWQYASABKAkSEgoKZW50aXR5X2lkcxgCIAMoCSJJChxB",
            "ZGRDb25uZWN0aW9uRW50aXRpZXNSZXF1ZXN0EhUKDWNvbm5lY3Rpb25faWQY",
            "ASABKAkSEgoKZW50aXR5X2lkcxgCIAMoCSJMCh9SZW1vdmVDb25uZWN0aW9u",
            "RW50aXRpZXNSZXF1ZXN0EhUKDWNvbm5lY3Rpb25faWQYASABKAkSEgoKZW50",
            "aXR5X2lkcxgCIAMoCSJJChxTZXRDb25uZWN0aW9uRW50aXRpZXNSZXF1ZXN0",
            "EhUKDWNvbm5lY3Rpb25faWQYASABKAkSEgoKZW50aXR5X2lkcxgCIAMoCSIf",
            "Ch1BZGRDb25uZWN0aW9uRW50aXRpZXNSZXNwb25zZSIiCiBSZW1vdmVDb25u",
            "ZWN0aW9uRW50aXRpZXNSZXNwb25zZSIfCh1TZXRDb25uZWN0aW9uRW50aXRp",
            "ZXNSZXNwb25zZTLaBAoXRW50aXR5Q29ubmVjdGlvblNlcnZpY2USlAEKFUFk",
            "ZENvbm5lY3Rpb25FbnRpdGllcxI8Lkh1Yi5BcGkuTW0uVjEuRW50aXR5Q29u",
            "bmVjdGlvbi5BZGRDb25uZWN0aW9uRW50aXRpZXNSZXF1ZXN0Gj0uSHViLkFw",
            "aS5NbS5WMS5FbnRpdHlDb25uZWN0aW9uLkFkZENvbm5lY3Rpb25FbnRpdGll",
            "c1Jlc3BvbnNlEp0BChhSZW1vdmVDb25uZWN0aW9uRW50aXRpZXMSPy5IdWIu",
            "QXBpLk1tLlYxLkVudGl0eUNvbm5lY3Rpb24uUmVtb3ZlQ29ubmVjdGlvbkVu",
            "dGl0aWVzUmVxdWVzdBpALkh1Yi5BcGkuTW0uVjEuRW50aXR5Q29ubmVjdGlv",
            "bi5SZW1vdmVDb25uZWN0aW9uRW50aXRpZXNSZXNwb25zZRKUAQoVU2V0Q29u",
            "bmVjdGlvbkVudGl0aWVzEjwuSHViLkFwaS5NbS5WMS5FbnRpdHlDb25uZWN0",
            "aW9uLlNldENvbm5lY3Rpb25FbnRpdGllc1JlcXVlc3QaPS5IdWIuQXBpLk1t",
            "LlYxLkVudGl0eUNvbm5lY3Rpb24uU2V0Q29ubmVjdGlvbkVudGl0aWVzUmVz",
            "cG9uc2UScQoOT3BlbkNvbm5lY3Rpb24SNS5IdWIuQXBpLk1tLlYxLkVudGl0",
            "eUNvbm5lY3Rpb24uT3BlbkNvbm5lY3Rpb25SZXF1ZXN0GiYuSHViLkFwaS5N",
            "bS5WMS5FbnRpdHlFdmVudC5FbnRpdHlFdmVudDABYgZwcm90bzM="));
      // Reading the dependency's Descriptor forces its static constructor to run first. Each
      // GeneratedClrTypeInfo is paired by position with a message type in the decoded descriptor,
      // so reordering this array would bind parsers to the wrong message indices. The four request
      // types list ConnectionId and EntityIds as their properties, while the three response types
      // pass null.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Hub.Api.Mm.V1.EntityEvent.EntityEventReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.EntityConnection.OpenConnectionRequest), global::Hub.Api.Mm.V1.EntityConnection.OpenConnectionRequest.Parser, new[]{ "ConnectionId", "EntityIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.EntityConnection.AddConnectionEntitiesRequest), global::Hub.Api.Mm.V1.EntityConnection.AddConnectionEntitiesRequest.Parser, new[]{ "ConnectionId", "EntityIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.EntityConnection.RemoveConnectionEntitiesRequest), global::Hub.Api.Mm.V1.EntityConnection.RemoveConnectionEntitiesRequest.Parser, new[]{ "ConnectionId", "EntityIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.EntityConnection.SetConnectionEntitiesRequest), global::Hub.Api.Mm.V1.EntityConnection.SetConnectionEntitiesRequest.Parser, new[]{ "ConnectionId", "EntityIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.EntityConnection.AddConnectionEntitiesResponse), global::Hub.Api.Mm.V1.EntityConnection.AddConnectionEntitiesResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.EntityConnection.RemoveConnectionEntitiesResponse), global::Hub.Api.Mm.V1.EntityConnection.RemoveConnectionEntitiesResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.EntityConnection.SetConnectionEntitiesResponse), global::Hub.Api.Mm.V1.EntityConnection.SetConnectionEntitiesResponse.Parser, null, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
