/*
 * Builds the protobuf file descriptor for the search messages once, from serialized bytes embedded
 * as text. It links that descriptor to three dependency descriptors and to the generated message
 * classes, which gives reflection, JSON formatting and descriptor lookups what they need. The
 * message classes read their own descriptors by position, such as MessageTypes[0] and
 * MessageTypes[1], so the order of types here must match those indexes. The static constructor
 * fills the descriptor before Descriptor can first return it.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Hub.Api.Mm.V1.Search {

  /// <summary>Holder for reflection information generated from hub/api-remote/search.proto</summary>
  public static class SearchReflection {
    #region Descriptor
    /// <summary>File descriptor for hub/api-remote/search.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Runs only after the static constructor has finished, so callers never see the field before
      // it is set.
      get { return descriptor; }
    }
    /// <summary>
    /// Set once, by the static constructor, and never changed after that.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once per application domain, before the first access to any static
    /// member, and blocks other threads until it finishes.
    /// </summary>
    static SearchReflection() {
      // The base64 text is split into short literals, joined, and decoded into the descriptor's
      // serialized bytes; changing any literal changes the schema that every message in this
      // namespace reports, and text that is not valid base64 makes FromBase64String throw here.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChtodWIvYXBpLXJlbW90ZS9zZWFyY2gucHJvdG8SFEh1Yi5BcGkuTW0uVjEu",
            "U2VhcmNoGhtodWIvYXBpLXJlbW90ZS9jb21tb24ucHJvdG8aH2h1Yi9hcGkt",
            "cmVtb3RlL2F0dHJpYnV0ZXMucHJvdG8aHGh1Yi9hcGktcmVtb3RlL3B1Ymxp",
            "c2gucHJvdG8iJAoiUmV0cmlldmVEYXRhVHlwZVNlYXJjaEl0ZW1zUmVxdWVz",
            "dCLgAQobUmV0cmlldmVTZWFyY2hJdGVtc1Jlc3BvbnNlEmAKE2N1c3RvbUZp",
            "bHRlckVudHJpZXMYASADKAsyQy5IdWIuQXBpLk1tLlYxLlNlYXJjaC5SZXRy",
            "aWV2ZVNlYXJjaEl0ZW1zUmVzcG9uc2UuQ3VzdG9tRmlsdGVyRW50cnkaXwoR",
            "Q3VzdG9tRmlsdGVyRW50cnkSEwoLZGlzcGxheU5hbWUYASABKAkSNQoLc2Vh",
            "cmNoSXRlbXMYAiADKAsyIC5IdWIuQXBpLk1tLlYxLlNlYXJjaC5TZWFyY2hJ",
            "dGVtInwKE0F0dHJpYnV0ZVNlYXJjaEl0ZW0SNgoUYXR0cmlidXRlX2RlZmlu",
            "aXRpb24YASABKAsyGC5IdWIuQXBpLk1tLlYxLlJlZmVyZW5jZRItCgV2YWx1",
            "ZRgCIAMoCzIeLkh1Yi5BcGkuTW0uVjEuQXR0cmlidXRlLlZhbHVlIlcKEk1l",
            "dGFkYXRhU2VhcmNoSXRlbRISCgpmaWVsZF9uYW1lGAEgASgJEi0KBXZhbHVl",
            "GAIgAygLMh4uSHViLkFwaS5NbS5WMS5BdHRyaWJ1dGUuVmFsdWUiIwoSRnVs",
            "bFRleHRTZWFyY2hJdGVtEg0KBXZhbHVlGAEgASgJIo0CCgpTZWFyY2hJdGVt",
            "EhYKDmlzX2V4YWN0X21hdGNoGAEgASgIEkgKFG1ldGFkYXRhX3NlYXJjaF9p",
            "dGVtGAogASgLMiguSHViLkFwaS5NbS5WMS5TZWFyY2guTWV0YWRhdGFTZWFy",
            "Y2hJdGVtSAASSgoVYXR0cmlidXRlX3NlYXJjaF9pdGVtGAsgASgLMikuSHVi",
            "LkFwaS5NbS5WMS5TZWFyY2guQXR0cmlidXRlU2VhcmNoSXRlbUgAEkkKFWZ1",
            "bGxfdGV4dF9zZWFyY2hfaXRlbRgMIAEoCzIoLkh1Yi5BcGkuTW0uVjEuU2Vh",
            "cmNoLkZ1bGxUZXh0U2VhcmNoSXRlbUgAQgYKBGl0ZW0iPwoNU2VhcmNoUmVx",
            "dWVzdBIuCgRpdGVtGAEgAygLMiAuSHViLkFwaS5NbS5WMS5TZWFyY2guU2Vh",
            "cmNoSXRlbSKlAQoMU2VhcmNoUmVzdWx0EisKCXJlZmVyZW5jZRgBIAEoCzIY",
            "Lkh1Yi5BcGkuTW0uVjEuUmVmZXJlbmNlEjcKCG1ldGFkYXRhGAIgASgLMiUu",
            "SHViLkFwaS5NbS5WMS5QdWJsaXNoLkVudGl0eU1ldGFkYXRhEi8KBGluZm8Y",
            "AyABKAsyIS5IdWIuQXBpLk1tLlYxLlB1Ymxpc2guRW50aXR5SW5mbzK3AgoG",
            "U2VhcmNoElEKBEZpbmQSIy5IdWIuQXBpLk1tLlYxLlNlYXJjaC5TZWFyY2hS",
            "ZXF1ZXN0GiIuSHViLkFwaS5NbS5WMS5TZWFyY2guU2VhcmNoUmVzdWx0MAES",
            "TQoLRmluZENhdGFsb2cSGC5IdWIuQXBpLk1tLlYxLlJlZmVyZW5jZRoiLkh1",
            "Yi5BcGkuTW0uVjEuU2VhcmNoLlNlYXJjaFJlc3VsdDABEooBChtSZXRyaWV2",
            "ZURhdGFUeXBlU2VhcmNoSXRlbXMSOC5IdWIuQXBpLk1tLlYxLlNlYXJjaC5S",
            "ZXRyaWV2ZURhdGFUeXBlU2VhcmNoSXRlbXNSZXF1ZXN0GjEuSHViLkFwaS5N",
            "bS5WMS5TZWFyY2guUmV0cmlldmVTZWFyY2hJdGVtc1Jlc3BvbnNlYgZwcm90",
            "bzM="));
      // Reading the three dependency Descriptor properties runs their own static constructors
      // first, because this file's schema refers to types they define. Each GeneratedClrTypeInfo
      // names a class, its parser, its property names and any oneof names, such as "Item" on
      // SearchItem. RetrieveDataTypeSearchItemsRequest is first and has no properties;
      // RetrieveSearchItemsResponse is second and carries CustomFilterEntry as its single nested
      // entry, which is why that class reads NestedTypes[0]. Property names are listed in the same
      // order as the fields in the schema.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Hub.Api.Mm.V1.CommonReflection.Descriptor, global::Hub.Api.Mm.V1.Attribute.AttributesReflection.Descriptor, global::Hub.Api.Mm.V1.Publish.PublishReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.Search.RetrieveDataTypeSearchItemsRequest), global::Hub.Api.Mm.V1.Search.RetrieveDataTypeSearchItemsRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.Search.RetrieveSearchItemsResponse), global::Hub.Api.Mm.V1.Search.RetrieveSearchItemsResponse.Parser, new[]{ "CustomFilterEntries" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.Search.RetrieveSearchItemsResponse.Types.CustomFilterEntry), global::Hub.Api.Mm.V1.Search.RetrieveSearchItemsResponse.Types.CustomFilterEntry.Parser, new[]{ "DisplayName", "SearchItems" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.Search.AttributeSearchItem), global::Hub.Api.Mm.V1.Search.AttributeSearchItem.Parser, new[]{ "AttributeDefinition", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.Search.MetadataSearchItem), global::Hub.Api.Mm.V1.Search.MetadataSearchItem.Parser, new[]{ "FieldName", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.Search.FullTextSearchItem), global::Hub.Api.Mm.V1.Search.FullTextSearchItem.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.Search.SearchItem), global::Hub.Api.Mm.V1.Search.SearchItem.Parser, new[]{ "IsExactMatch", "MetadataSearchItem", "AttributeSearchItem", "FullTextSearchItem" }, new[]{ "Item" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.Search.SearchRequest), global::Hub.Api.Mm.V1.Search.SearchRequest.Parser, new[]{ "Item" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Hub.Api.Mm.V1.Search.SearchResult), global::Hub.Api.Mm.V1.Search.SearchResult.Parser, new[]{ "Reference", "Metadata", "Info" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
