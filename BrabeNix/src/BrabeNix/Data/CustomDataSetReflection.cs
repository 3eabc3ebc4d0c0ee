/*
 * Holds the protobuf reflection data for the CustomDataSet message. It builds one file descriptor
 * from a serialized descriptor that is embedded as base64, links it to the common Hub descriptor
 * it depends on, and registers the CustomDataSet class with its parser and six properties. The
 * static constructor builds the descriptor once, before Descriptor is first read.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
// source: Protobufs/CustomDataSet.proto
namespace BrabeNix.Data {

  /// <summary>Holder for reflection information generated from Protobufs/CustomDataSet.proto</summary>
  public static partial class CustomDataSetReflection {
    #region Descriptor
    /// <summary>
    /// Reading this runs the static constructor first, so the value has already been built when it
    /// is returned.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static CustomDataSetReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch1Qcm90b2J1ZnMvQ3VzdG9tRGF0YVNldC5wcm90bxIVTmV4dXNJbnRlZ3Jh",
            "dGlvbi5EYXRhGjVTdWJtb2R1bGVzL2h1Yi1hcGktcmVtb3RlL2h1Yi9hcGkt",
            "cmVtb3RlL2NvbW1vbi5wcm90byKtAQoNQ3VzdG9tRGF0YVNldBISCgppbnRl",
            "cm5hbElkGAEgASgJEhAKCGNsaWVudElkGAIgASgFEhMKC2Rlc2NyaXB0aW9u",
            "GAMgASgJEjoKFFJhd0RhdGFCbG9iUmVmZXJlbmNlGAQgASgLMhwuSHViLkFw",
            "aS5NbS5WMS5CbG9iUmVmZXJlbmNlEhAKCGRhdGFUeXBlGAUgASgJEhMKC2Rh",
            "dGFDb250ZW50GAYgASgJYgZwcm90bzM="));
      // The dependency array passes in the common Hub descriptor that the embedded definition
      // refers to. The property names are listed by position, so their order lines up with the
      // message's fields in the serialized descriptor.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Hub.Api.Mm.V1.CommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::BrabeNix.Data.CustomDataSet), global::BrabeNix.Data.CustomDataSet.Parser, new[]{ "InternalId", "ClientId", "Description", "RawDataBlobReference", "DataType", "DataContent" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
