#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Lanbedex.Drillhole.V2 {

  /// <summary>Holder for reflection information generated from Lanbedex/Drillhole/v2/drillhole-service.proto</summary>
  public static class DrillholeServiceReflection {

    #region Descriptor
    /// <summary>File descriptor for Lanbedex/Drillhole/v2/drillhole-service.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The C# runtime runs the static constructor once, before the first access to any static
      // member of this class, so this getter never sees the field before it has been assigned. If
      // construction throws, for example because the embedded bytes cannot be decoded, each later
      // access fails with a TypeInitializationException and no null is returned.
      get { return descriptor; }
    }
    /// <summary>
    /// In the shown code this field is written only by the static constructor, once, and is read
    /// only through the Descriptor property. Everything that resolves message or service
    /// descriptors for this schema ends up at this one instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once per application domain, and the runtime serializes it across threads. The steps
    /// must stay in this order: the bytes are decoded first, then the descriptor is built from
    /// them. Building the dependency array reads the Descriptor property of each imported
    /// reflection class, which forces their own static constructors to run first. The imported
    /// files are therefore fully built before this file's descriptor tries to resolve message types
    /// that refer to them. Each message class's Parser is also read here, to be attached to its
    /// descriptor.
    /// </summary>
    static DrillholeServiceReflection() {
      // The concatenated chunks form one Base64 text, and Convert.FromBase64String turns it into
      // the serialized schema bytes. Changing any chunk by hand can make the decode throw a
      // FormatException, or can yield bytes that no longer parse or no longer match the type table
      // below. Either failure surfaces as a TypeInitializationException on first use of the class.
      // The bytes and the table must therefore be changed together.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ci5NaWNyb21pbmUvRHJpbGxob2xlL3YyL2RyaWxsaG9sZS1zZXJ2aWNlLnBy",
            "b3RvEhZNaWNyb21pbmUuRHJpbGxob2xlLlYyGi1NaWNyb21pbmUvRHJpbGxo",
            "b2xlL3YyL2RyaWxsaG9sZS1jb21tb24ucHJvdG8aME1pY3JvbWluZS9Ecmls",
            "bGhvbGUvdjIvZHJpbGxob2xlLXN0cnVjdHVyZS5wcm90bxowTWljcm9taW5l",
            "L0RyaWxsaG9sZS92Mi9kcmlsbGhvbGUtYXR0cmlidXRlLnByb3RvGi1NaWNy",
            "b21pbmUvRHJpbGxob2xlL3YyL2RyaWxsaG9sZS1vYmplY3QucHJvdG8aHGdv",
            "b2dsZS9hcGkvYW5ub3RhdGlvbnMucHJvdG8iQQoMQmVnaW5SZXF1ZXN0EjEK",
            "CHN0YXRlX2lkGAEgASgLMh8uTWljcm9taW5lLkRyaWxsaG9sZS5WMi5TdGF0",
            "ZUlkIk4KDUJlZ2luUmVzcG9uc2USPQoOdHJhbnNhY3Rpb25faWQYASABKAsy",
            "JS5NaWNyb21pbmUuRHJpbGxob2xlLlYyLlRyYW5zYWN0aW9uSWQiTgoNQ29t",
            "bWl0UmVxdWVzdBI9Cg50cmFuc2FjdGlvbl9pZBgBIAEoCzIlLk1pY3JvbWlu",
            "ZS5EcmlsbGhvbGUuVjIuVHJhbnNhY3Rpb25JZCJdCg5Db21taXRSZXNwb25z",
            "ZRIxCghzdGF0ZV9pZBgBIAEoCzIfLk1pY3JvbWluZS5EcmlsbGhvbGUuVjIu",
            "U3RhdGVJZBIYChByZWZyZXNoX3JlcXVpcmVkGAIgASgIIlAKD1JvbGxiYWNr",
            "UmVxdWVzdBI9Cg50cmFuc2FjdGlvbl9pZBgBIAEoCzIlLk1pY3JvbWluZS5E",
            "cmlsbGhvbGUuVjIuVHJhbnNhY3Rpb25JZCISChBSb2xsYmFja1Jlc3BvbnNl",
            "IhgKFkdldEN1cnJlbnRTdGF0ZVJlcXVlc3QiTAoXR2V0Q3VycmVudFN0YXRl",
            "UmVzcG9uc2USMQoIc3RhdGVfaWQYASABKAsyHy5NaWNyb21pbmUuRHJpbGxo",
            "b2xlLlYyLlN0YXRlSWQilwEKFkxpc3RDb2xsZWN0aW9uc1JlcXVlc3QSMwoI",
            "c3RhdGVfaWQYAiABKAsyHy5NaWNyb21pbmUuRHJpbGxob2xlLlYyLlN0YXRl",
            "SWRIABI/Cg50cmFuc2FjdGlvbl9pZBgDIAEoCzIlLk1pY3JvbWluZS5Ecmls",
            "bGhvbGUuVjIuVHJhbnNhY3Rpb25JZEgAQgcKBXN0YXRlItYBChdMaXN0Q29s",
            "bGVjdGlvbnNSZXNwb25zZRJOCgtjb2xsZWN0aW9ucxgBIAMoCzI5Lk1pY3Jv",
            "bWluZS5EcmlsbGhvbGUuVjIuTGlzdENvbGxlY3Rpb25zUmVzcG9uc2UuTGlz",
            "dEVudHJ5GmsKCUxpc3RFbnRyeRI7Cg1jb2xsZWN0aW9uX2lkGAEgASgLMiQu",
            "TWljcm9taW5lLkRyaWxsaG9sZS5WMi5Db2xsZWN0aW9uSWQSDAoEbmFtZRgC",
            "IAEoCRITCgtkZXNjcmlwdGlvbhgDIAEoCSKuAQoUTmV3Q29sbGVjdGlvblJl",
            "cXVlc3QSPQoOdHJhbnNhY3Rpb25faWQYASABKAsyJS5NaWNyb21pbmUuRHJp",
            "bGxob2xlLlYyLlRyYW5zYWN0aW9uSWQSDAoEbmFtZRgCIAEoCRI0CglzdHJ1",
            "Y3R1cmUYAyABKAsyIS5NaWNyb21pbmUuRHJpbGxob2xlLlYyLlN0cnVjdHVy",
            "ZRITCgtkZXNjcmlwdGlvbhgEIAEoCSJUChVOZXdDb2xsZWN0aW9uUmVzcG9u",
            "c2USOwoNY29sbGVjdGlvbl9pZBgBIAEoCzIkLk1pY3JvbWluZS5EcmlsbGhv",
            "bGUuVjIuQ29sbGVjdGlvbklkIpUBChdEZWxldGVDb2xsZWN0aW9uUmVxdWVz",
            "dBI9Cg50cmFuc2FjdGlvbl9pZBgBIAEoCzIlLk1pY3JvbWluZS5EcmlsbGhv",
            "bGUuVjIuVHJhbnNhY3Rpb25JZBI7Cg1jb2xsZWN0aW9uX2lkGAIgASgLMiQu",
            "TWljcm9taW5lLkRyaWxsaG9sZS5WMi5Db2xsZWN0aW9uSWQiGgoYRGVsZXRl",
            "Q29sbGVjdGlvblJlc3BvbnNlIt8MChdNb2RpZnlDb2xsZWN0aW9uUmVxdWVz",
            "dBI9Cg50cmFuc2FjdGlvbl9pZBgBIAEoCzIlLk1pY3JvbWluZS5EcmlsbGhv",
            "bGUuVjIuVHJhbnNhY3Rpb25JZBI7Cg1jb2xsZWN0aW9uX2lkGAIgASgLMiQu",
            "TWljcm9taW5lLkRyaWxsaG9sZS5WMi5Db2xsZWN0aW9uSWQSXAoNYWRkX2F0",
            "dHJpYnV0ZRgFIAEoCzJDLk1pY3JvbWluZS5EcmlsbGhvbGUuVjIuTW9kaWZ5",
            "Q29sbGVjdGlvblJlcXVlc3QuQWRkQXR0cmlidXRlUmVxdWVzdEgAEmIKEGRl",
            "bGV0ZV9hdHRyaWJ1dGUYBiABKAsyRi5NaWNyb21pbmUuRHJpbGxob2xlLlYy",
            "Lk1vZGlmeUNvbGxlY3Rpb25SZXF1ZXN0LkRlbGV0ZUF0dHJpYnV0ZVJlcXVl",
            "c3RIABJiChB1cGRhdGVfYXR0cmlidXRlGAcgASgLMkYuTWljcm9taW5lLkRy",
            "aWxsaG9sZS5WMi5Nb2RpZnlDb2xsZWN0aW9uUmVxdWVzdC5VcGRhdGVBdHRy",
            "aWJ1dGVSZXF1ZXN0SAASXAoNYWRkX2RhdGFzaGVldBgIIAEoCzJDLk1pY3Jv",
            "bWluZS5EcmlsbGhvbGUuVjIuTW9kaWZ5Q29sbGVjdGlvblJlcXVlc3QuQWRk",
            "RGF0YXNoZWV0UmVxdWVzdEgAEmIKEGRlbGV0ZV9kYXRhc2hlZXQYCSABKAsy",
            "Ri5NaWNyb21pbmUuRHJpbGxob2xlLlYyLk1vZGlmeUNvbGxlY3Rpb25SZXF1",
            "ZXN0LkRlbGV0ZURhdGFzaGVldFJlcXVlc3RIABJiChB1cGRhdGVfZGF0YXNo",
            "ZWV0GAogASgLMkYuTWljcm9taW5lLkRyaWxsaG9sZS5WMi5Nb2RpZnlDb2xs",
            "ZWN0aW9uUmVxdWVzdC5VcGRhdGVEYXRhc2hlZXRSZXF1ZXN0SAASWAoSdXBk",
            "YXRlX2Rlc2NyaXB0aW9uGAsgASgLMjouTWljcm9taW5lLkRyaWxsaG9sZS5W",
            "Mi5Nb2RpZnlDb2xsZWN0aW9uUmVxdWVzdC5VcGRhdGVJbmZvSAAajwEKE0Fk",
            "ZEF0dHJpYnV0ZVJlcXVlc3QSNAoJYXR0cmlidXRlGAEgASgLMiEuTWljcm9t",
            "aW5lLkRyaWxsaG9sZS5WMi5BdHRyaWJ1dGUSQgoRYXR0cmlidXRlX2xpc3Rf",
            "aWQYAiABKAsyJy5NaWNyb21pbmUuRHJpbGxob2xlLlYyLkF0dHJpYnV0ZUxp",
            "c3RJZBqXAQoWRGVsZXRlQXR0cmlidXRlUmVxdWVzdBI5CgxhdHRyaWJ1dGVf",
            "aWQYASABKAsyIy5NaWNyb21pbmUuRHJpbGxob2xlLlYyLkF0dHJpYnV0ZUlk",
            "EkIKEWF0dHJpYnV0ZV9saXN0X2lkGAIgASgLMicuTWljcm9taW5lLkRyaWxs",
            "aG9sZS5WMi5BdHRyaWJ1dGVMaXN0SWQalgEKFlVwZGF0ZUF0dHJpYnV0ZVJl",
            "cXVlc3QSQgoRYXR0cmlidXRlX2xpc3RfaWQYASABKAsyJy5NaWNyb21pbmUu",
            "RHJpbGxob2xlLlYyLkF0dHJpYnV0ZUxpc3RJZBI4Cg1uZXdfYXR0cmlidXRl",
            "GAIgASgLMiEuTWljcm9taW5lLkRyaWxsaG9sZS5WMi5BdHRyaWJ1dGUaYQoT",
            "QWRkRGF0YXNoZWV0UmVxdWVzdBJKChVkYXRhX3NoZWV0X2RlZmluaXRpb24Y",
            "ASABKAsyKy5NaWNyb21pbmUuRHJpbGxob2xlLlYyLkRhdGFzaGVldERlZmlu",
            "aXRpb24aUwoWRGVsZXRlRGF0YXNoZWV0UmVxdWVzdBI5CgxkYXRhc2hlZXRf",
            "aWQYASABKAsyIy5NaWNyb21pbmUuRHJpbGxob2xlLlYyLkRhdGFzaGVldElk",
            "GmQKFlVwZGF0ZURhdGFzaGVldFJlcXVlc3QSSgoVZGF0YV9zaGVldF9kZWZp",
            "bml0aW9uGAEgASgLMisuTWljcm9taW5lLkRyaWxsaG9sZS5WMi5EYXRhc2hl",
            "ZXREZWZpbml0aW9uGi8KClVwZGF0ZUluZm8SDAoEbmFtZRgBIAEoCRITCgtk",
            "ZXNjcmlwdGlvbhgCIAEoCUIOCgxtb2RpZmljYXRpb24iGgoYTW9kaWZ5Q29s",
            "bGVjdGlvblJlc3BvbnNlItsBCh1HZXRDb2xsZWN0aW9uU3RydWN0dXJlUmVx",
            "dWVzdBI7Cg1jb2xsZWN0aW9uX2lkGAEgASgLMiQuTWljcm9taW5lLkRyaWxs",
            "aG9sZS5WMi5Db2xsZWN0aW9uSWQSMwoIc3RhdGVfaWQYAiABKAsyHy5NaWNy",
            "b21pbmUuRHJpbGxob2xlLlYyLlN0YXRlSWRIABI/Cg50cmFuc2FjdGlvbl9p",
            "ZBgDIAEoCzIlLk1pY3JvbWluZS5EcmlsbGhvbGUuVjIuVHJhbnNhY3Rpb25J",
            "ZEgAQgcKBXN0YXRlIlYKHkdldENvbGxlY3Rpb25TdHJ1Y3R1cmVSZXNwb25z",
            "ZRI0CglzdHJ1Y3R1cmUYASABKAsyIS5NaWNyb21pbmUuRHJpbGxob2xlLlYy",
            "LlN0cnVjdHVyZSJGCghIb2xlTGlzdBI6Cg1kcmlsbGhvbGVfaWRzGAEgAygL",
            "MiMuTWljcm9taW5lLkRyaWxsaG9sZS5WMi5EcmlsbGhvbGVJZCJNCg9EYXRh",
            "c2hlZXRJZExpc3QSOgoNZGF0YXNoZWV0X2lkcxgBIAMoCzIjLk1pY3JvbWlu",
            "ZS5EcmlsbGhvbGUuVjIuRGF0YXNoZWV0SWQizgEKEExpc3RIb2xlc1JlcXVl",
            "c3QSOwoNY29sbGVjdGlvbl9pZBgBIAEoCzIkLk1pY3JvbWluZS5EcmlsbGhv",
            "bGUuVjIuQ29sbGVjdGlvbklkEjMKCHN0YXRlX2lkGAIgASgLMh8uTWljcm9t",
            "aW5lLkRyaWxsaG9sZS5WMi5TdGF0ZUlkSAASPwoOdHJhbnNhY3Rpb25faWQY",
            "AyABKAsyJS5NaWNyb21pbmUuRHJpbGxob2xlLlYyLlRyYW5zYWN0aW9uSWRI",
            "AEIHCgVzdGF0ZSJNChFMaXN0SG9sZXNSZXNwb25zZRI4Cg5kcmlsbGhvbGVf",
            "bGlzdBgBIAEoCzIgLk1pY3JvbWluZS5EcmlsbGhvbGUuVjIuSG9sZUxpc3Qi",
            "zgQKDkhvbGVEYXRhU3Vic2V0EkYKC2hvbGVfc3Vic2V0GAEgASgLMjEuTWlj",
            "cm9taW5lLkRyaWxsaG9sZS5WMi5Ib2xlRGF0YVN1YnNldC5Ib2xlU3Vic2V0",
            "ElEKEWRhdGFzaGVldF9zdWJzZXRzGAIgAygLMjYuTWljcm9taW5lLkRyaWxs",
            "aG9sZS5WMi5Ib2xlRGF0YVN1YnNldC5EYXRhc2hlZXRTdWJzZXQaUQoTQXR0",
            "cmlidXRlTGlzdFN1YnNldBI6Cg1hdHRyaWJ1dGVfaWRzGAEgAygLMiMuTWlj",
            "cm9taW5lLkRyaWxsaG9sZS5WMi5BdHRyaWJ1dGVJZBqjAQoKSG9sZVN1YnNl",
            "dBI6Cg1kcmlsbGhvbGVfaWRzGAEgAygLMiMuTWljcm9taW5lLkRyaWxsaG9s",
            "ZS5WMi5EcmlsbGhvbGVJZBJZChVhdHRyaWJ1dGVfbGlzdF9zdWJzZXQYAiAB",
            "KAsyOi5NaWNyb21pbmUuRHJpbGxob2xlLlYyLkhvbGVEYXRhU3Vic2V0LkF0",
            "dHJpYnV0ZUxpc3RTdWJzZXQapwEKD0RhdGFzaGVldFN1YnNldBI5CgxkYXRh",
            "c2hlZXRfaWQYASABKAsyIy5NaWNyb21pbmUuRHJpbGxob2xlLlYyLkRhdGFz",
            "aGVldElkElkKFWF0dHJpYnV0ZV9saXN0X3N1YnNldBgCIAEoCzI6Lk1pY3Jv",
            "bWluZS5EcmlsbGhvbGUuVjIuSG9sZURhdGFTdWJzZXQuQXR0cmlidXRlTGlz",
            "dFN1YnNldCKRAgoRRmV0Y2hIb2xlc1JlcXVlc3QSOwoNY29sbGVjdGlvbl9p",
            "ZBgBIAEoCzIkLk1pY3JvbWluZS5EcmlsbGhvbGUuVjIuQ29sbGVjdGlvbklk",
            "EjMKCHN0YXRlX2lkGAIgASgLMh8uTWljcm9taW5lLkRyaWxsaG9sZS5WMi5T",
            "dGF0ZUlkSAASPwoOdHJhbnNhY3Rpb25faWQYAyABKAsyJS5NaWNyb21pbmUu",
            "RHJpbGxob2xlLlYyLlRyYW5zYWN0aW9uSWRIABJAChBob2xlX2RhdGFfc3Vi",
            "c2V0GAQgASgLMiYuTWljcm9taW5lLkRyaWxsaG9sZS5WMi5Ib2xlRGF0YVN1",
            "YnNldEIHCgVzdGF0ZSJ3ChJGZXRjaEhvbGVzUmVzcG9uc2USKwoFaG9sZXMY",
            "ASADKAsyHC5NaWNyb21pbmUuRHJpbGxob2xlLlYyLkhvbGUSNAoJc3RydWN0",
            "dXJlGAIgASgLMiEuTWljcm9taW5lLkRyaWxsaG9sZS5WMi5TdHJ1Y3R1cmUi",
            "tgIKE1B1Ymxpc2hIb2xlc1JlcXVlc3QSPQoOdHJhbnNhY3Rpb25faWQYASAB",
            "KAsyJS5NaWNyb21pbmUuRHJpbGxob2xlLlYyLlRyYW5zYWN0aW9uSWQSOwoN",
            "Y29sbGVjdGlvbl9pZBgCIAEoCzIkLk1pY3JvbWluZS5EcmlsbGhvbGUuVjIu",
            "Q29sbGVjdGlvbklkEkAKEGhvbGVfZGF0YV9zdWJzZXQYAyABKAsyJi5NaWNy",
            "b21pbmUuRHJpbGxob2xlLlYyLkhvbGVEYXRhU3Vic2V0EisKBWhvbGVzGAQg",
            "AygLMhwuTWljcm9taW5lLkRyaWxsaG9sZS5WMi5Ib2xlEjQKCXN0cnVjdHVy",
            "ZRgFIAEoCzIhLk1pY3JvbWluZS5EcmlsbGhvbGUuVjIuU3RydWN0dXJlIhYK",
            "FFB1Ymxpc2hIb2xlc1Jlc3BvbnNlIuoEChlQdWJsaXNoSG9sZXNTdHJlYW1S",
            "ZXF1ZXN0Ek4KCG1ldGFkYXRhGAEgASgLMjouTWljcm9taW5lLkRyaWxsaG9s",
            "ZS5WMi5QdWJsaXNoSG9sZXNTdHJlYW1SZXF1ZXN0Lk1ldGFkYXRhSAASWQoO",
            "c3RydWN0dXJlX2luZm8YAiABKAsyPy5NaWNyb21pbmUuRHJpbGxob2xlLlYy",
            "LlB1Ymxpc2hIb2xlc1N0cmVhbVJlcXVlc3QuU3RydWN0dXJlSW5mb0gAEk8K",
            "CWhvbGVfZGF0YRgDIAEoCzI6Lk1pY3JvbWluZS5EcmlsbGhvbGUuVjIuUHVi",
            "bGlzaEhvbGVzU3RyZWFtUmVxdWVzdC5Ib2xlRGF0YUgAGsgBCghNZXRhZGF0",
            "YRI9Cg50cmFuc2FjdGlvbl9pZBgBIAEoCzIlLk1pY3JvbWluZS5EcmlsbGhv",
            "bGUuVjIuVHJhbnNhY3Rpb25JZBI7Cg1jb2xsZWN0aW9uX2lkGAIgASgLMiQu",
            "TWljcm9taW5lLkRyaWxsaG9sZS5WMi5Db2xsZWN0aW9uSWQSQAoQaG9sZV9k",
            "YXRhX3N1YnNldBgDIAEoCzImLk1pY3JvbWluZS5EcmlsbGhvbGUuVjIuSG9s",
            "ZURhdGFTdWJzZXQaRQoNU3RydWN0dXJlSW5mbxI0CglzdHJ1Y3R1cmUYASAB",
            "KAsyIS5NaWNyb21pbmUuRHJpbGxob2xlLlYyLlN0cnVjdHVyZRo3CghIb2xl",
            "RGF0YRIrCgVob2xlcxgBIAMoCzIcLk1pY3JvbWluZS5EcmlsbGhvbGUuVjIu",
            "SG9sZUIGCgRkYXRhIhwKGlB1Ymxpc2hIb2xlc1N0cmVhbVJlc3BvbnNlMpUP",
            "CgtIb2xlU2VydmljZRJ1CgVCZWdpbhIkLk1pY3JvbWluZS5EcmlsbGhvbGUu",
            "VjIuQmVnaW5SZXF1ZXN0GiUuTWljcm9taW5lLkRyaWxsaG9sZS5WMi5CZWdp",
            "blJlc3BvbnNlIh+C0+STAhkiFC9hcGkvZHJpbGxob2xlL2JlZ2luOgEqEnkK",
            "BkNvbW1pdBIlLk1pY3JvbWluZS5EcmlsbGhvbGUuVjIuQ29tbWl0UmVxdWVz",
            "dBomLk1pY3JvbWluZS5EcmlsbGhvbGUuVjIuQ29tbWl0UmVzcG9uc2UiIILT",
            "5JMCGiIVL2FwaS9kcmlsbGhvbGUvY29tbWl0OgEqEoEBCghSb2xsYmFjaxIn",
            "Lk1pY3JvbWluZS5EcmlsbGhvbGUuVjIuUm9sbGJhY2tSZXF1ZXN0GiguTWlj",
            "cm9taW5lLkRyaWxsaG9sZS5WMi5Sb2xsYmFja1Jlc3BvbnNlIiKC0+STAhwi",
            "Fy9hcGkvZHJpbGxob2xlL3JvbGxiYWNrOgEqEp8BCg9HZXRDdXJyZW50U3Rh",
            "dGUSLi5NaWNyb21pbmUuRHJpbGxob2xlLlYyLkdldEN1cnJlbnRTdGF0ZVJl",
            "cXVlc3QaLy5NaWNyb21pbmUuRHJpbGxob2xlLlYyLkdldEN1cnJlbnRTdGF0",
            "ZVJlc3BvbnNlIiuC0+STAiUiIC9hcGkvZHJpbGxob2xlL2dldC1jdXJyZW50",
            "LXN0YXRlOgEqEp4BCg9MaXN0Q29sbGVjdGlvbnMSLi5NaWNyb21pbmUuRHJp",
            "bGxob2xlLlYyLkxpc3RDb2xsZWN0aW9uc1JlcXVlc3QaLy5NaWNyb21pbmUu",
            "RHJpbGxob2xlLlYyLkxpc3RDb2xsZWN0aW9uc1Jlc3BvbnNlIiqC0+STAiQi",
            "Hy9hcGkvZHJpbGxob2xlL2xpc3QtY29sbGVjdGlvbnM6ASoSlgEKDU5ld0Nv",
            "bGxlY3Rpb24SLC5NaWNyb21pbmUuRHJpbGxob2xlLlYyLk5ld0NvbGxlY3Rp",
            "b25SZXF1ZXN0Gi0uTWljcm9taW5lLkRyaWxsaG9sZS5WMi5OZXdDb2xsZWN0",
            "aW9uUmVzcG9uc2UiKILT5JMCIiIdL2FwaS9kcmlsbGhvbGUvbmV3LWNvbGxl",
            "Y3Rpb246ASoSogEKEERlbGV0ZUNvbGxlY3Rpb24SLy5NaWNyb21pbmUuRHJp",
            "bGxob2xlLlYyLkRlbGV0ZUNvbGxlY3Rpb25SZXF1ZXN0GjAuTWljcm9taW5l",
            "LkRyaWxsaG9sZS5WMi5EZWxldGVDb2xsZWN0aW9uUmVzcG9uc2UiK4LT5JMC",
            "JSIgL2FwaS9kcmlsbGhvbGUvZGVsZXRlLWNvbGxlY3Rpb246ASoSogEKEE1v",
            "ZGlmeUNvbGxlY3Rpb24SLy5NaWNyb21pbmUuRHJpbGxob2xlLlYyLk1vZGlm",
            "eUNvbGxlY3Rpb25SZXF1ZXN0GjAuTWljcm9taW5lLkRyaWxsaG9sZS5WMi5N",
            "b2RpZnlDb2xsZWN0aW9uUmVzcG9uc2UiK4LT5JMCJSIgL2FwaS9kcmlsbGhv",
            "bGUvbW9kaWZ5LWNvbGxlY3Rpb246ASoSuwEKFkdldENvbGxlY3Rpb25TdHJ1",
            "Y3R1cmUSNS5NaWNyb21pbmUuRHJpbGxob2xlLlYyLkdldENvbGxlY3Rpb25T",
            "dHJ1Y3R1cmVSZXF1ZXN0GjYuTWljcm9taW5lLkRyaWxsaG9sZS5WMi5HZXRD",
            "b2xsZWN0aW9uU3RydWN0dXJlUmVzcG9uc2UiMoLT5JMCLCInL2FwaS9kcmls",
            "bGhvbGUvZ2V0LWNvbGxlY3Rpb24tc3RydWN0dXJlOgEqEogBCglMaXN0SG9s",
            "ZXMSKC5NaWNyb21pbmUuRHJpbGxob2xlLlYyLkxpc3RIb2xlc1JlcXVlc3Qa",
            "KS5NaWNyb21pbmUuRHJpbGxob2xlLlYyLkxpc3RIb2xlc1Jlc3BvbnNlIiSC",
            "0+STAh4iGS9hcGkvZHJpbGxob2xlL2xpc3QtaG9sZXM6ASowARKMAQoKRmV0",
            "Y2hIb2xlcxIpLk1pY3JvbWluZS5EcmlsbGhvbGUuVjIuRmV0Y2hIb2xlc1Jl",
            "cXVlc3QaKi5NaWNyb21pbmUuRHJpbGxob2xlLlYyLkZldGNoSG9sZXNSZXNw",
            "b25zZSIlgtPkkwIfIhovYXBpL2RyaWxsaG9sZS9mZXRjaC1ob2xlczoBKjAB",
            "EpIBCgxQdWJsaXNoSG9sZXMSKy5NaWNyb21pbmUuRHJpbGxob2xlLlYyLlB1",
            "Ymxpc2hIb2xlc1JlcXVlc3QaLC5NaWNyb21pbmUuRHJpbGxob2xlLlYyLlB1",
            "Ymxpc2hIb2xlc1Jlc3BvbnNlIieC0+STAiEiHC9hcGkvZHJpbGxob2xlL3B1",
            "Ymxpc2gtaG9sZXM6ASoSfQoSUHVibGlzaEhvbGVzU3RyZWFtEjEuTWljcm9t",
            "aW5lLkRyaWxsaG9sZS5WMi5QdWJsaXNoSG9sZXNTdHJlYW1SZXF1ZXN0GjIu",
            "TWljcm9taW5lLkRyaWxsaG9sZS5WMi5QdWJsaXNoSG9sZXNTdHJlYW1SZXNw",
            "b25zZSgBYgZwcm90bzM="));
      // The dependency array must list the imported files' descriptors so that type references
      // inside the bytes can be resolved. In the outer GeneratedClrTypeInfo, the two nulls mean no
      // file-level enums or extensions, and the array holds one entry per top-level message, in
      // schema order. Each entry gives the class, its parser, property names in field order, oneof
      // names, enums, extensions and nested types. For example, CommitResponse lists "StateId" and
      // "RefreshRequired", so its first field maps to StateId and its second to RefreshRequired.
      // Entries with null names, such as RollbackResponse, declare no fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Lanbedex.Drillhole.V2.DrillholeCommonReflection.Descriptor, global::Lanbedex.Drillhole.V2.DrillholeStructureReflection.Descriptor, global::Lanbedex.Drillhole.V2.DrillholeAttributeReflection.Descriptor, global::Lanbedex.Drillhole.V2.DrillholeObjectReflection.Descriptor, global::Google.Api.AnnotationsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.BeginRequest), global::Lanbedex.Drillhole.V2.BeginRequest.Parser, new[]{ "StateId" }, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.BeginResponse), global::Lanbedex.Drillhole.V2.BeginResponse.Parser, new[]{ "TransactionId" }, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.CommitRequest), global::Lanbedex.Drillhole.V2.CommitRequest.Parser, new[]{ "TransactionId" }, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.CommitResponse), global::Lanbedex.Drillhole.V2.CommitResponse.Parser, new[]{ "StateId", "RefreshRequired" }, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.RollbackRequest), global::Lanbedex.Drillhole.V2.RollbackRequest.Parser, new[]{ "TransactionId" }, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.RollbackResponse), global::Lanbedex.Drillhole.V2.RollbackResponse.Parser, null, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.GetCurrentStateRequest), global::Lanbedex.Drillhole.V2.GetCurrentStateRequest.Parser, null, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.GetCurrentStateResponse), global::Lanbedex.Drillhole.V2.GetCurrentStateResponse.Parser, new[]{ "StateId" }, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.ListCollectionsRequest), global::Lanbedex.Drillhole.V2.ListCollectionsRequest.Parser, new[]{ "StateId", "TransactionId" }, new[]{ "State" }, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.ListCollectionsResponse), global::Lanbedex.Drillhole.V2.ListCollectionsResponse.Parser, new[]{ "Collections" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.ListCollectionsResponse.Types.ListEntry), global::Lanbedex.Drillhole.V2.ListCollectionsResponse.Types.ListEntry.Parser, new[]{ "CollectionId", "Name", "Description" }, null, null, null, null)}),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.NewCollectionRequest), global::Lanbedex.Drillhole.V2.NewCollectionRequest.Parser, new[]{ "TransactionId", "Name", "Structure", "Description" }, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.NewCollectionResponse), global::Lanbedex.Drillhole.V2.NewCollectionResponse.Parser, new[]{ "CollectionId" }, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.DeleteCollectionRequest), global::Lanbedex.Drillhole.V2.DeleteCollectionRequest.Parser, new[]{ "TransactionId", "CollectionId" }, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.DeleteCollectionResponse), global::Lanbedex.Drillhole.V2.DeleteCollectionResponse.Parser, null, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.ModifyCollectionRequest), global::Lanbedex.Drillhole.V2.ModifyCollectionRequest.Parser, new[]{ "TransactionId", "CollectionId", "AddAttribute", "DeleteAttribute", "UpdateAttribute", "AddDatasheet", "DeleteDatasheet", "UpdateDatasheet", "UpdateDescription" }, new[]{ "Modification" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.ModifyCollectionRequest.Types.AddAttributeRequest), global::Lanbedex.Drillhole.V2.ModifyCollectionRequest.Types.AddAttributeRequest.Parser, new[]{ "Attribute", "AttributeListId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.ModifyCollectionRequest.Types.DeleteAttributeRequest), global::Lanbedex.Drillhole.V2.ModifyCollectionRequest.Types.DeleteAttributeRequest.Parser, new[]{ "AttributeId", "AttributeListId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.ModifyCollectionRequest.Types.UpdateAttributeRequest), global::Lanbedex.Drillhole.V2.ModifyCollectionRequest.Types.UpdateAttributeRequest.Parser, new[]{ "AttributeListId", "NewAttribute" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.ModifyCollectionRequest.Types.AddDatasheetRequest), global::Lanbedex.Drillhole.V2.ModifyCollectionRequest.Types.AddDatasheetRequest.Parser, new[]{ "DataSheetDefinition" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.ModifyCollectionRequest.Types.DeleteDatasheetRequest), global::Lanbedex.Drillhole.V2.ModifyCollectionRequest.Types.DeleteDatasheetRequest.Parser, new[]{ "DatasheetId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.ModifyCollectionRequest.Types.UpdateDatasheetRequest), global::Lanbedex.Drillhole.V2.ModifyCollectionRequest.Types.UpdateDatasheetRequest.Parser, new[]{ "DataSheetDefinition" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.ModifyCollectionRequest.Types.UpdateInfo), global::Lanbedex.Drillhole.V2.ModifyCollectionRequest.Types.UpdateInfo.Parser, new[]{ "Name", "Description" }, null, null, null, null)}),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.ModifyCollectionResponse), global::Lanbedex.Drillhole.V2.ModifyCollectionResponse.Parser, null, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.GetCollectionStructureRequest), global::Lanbedex.Drillhole.V2.GetCollectionStructureRequest.Parser, new[]{ "CollectionId", "StateId", "TransactionId" }, new[]{ "State" }, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.GetCollectionStructureResponse), global::Lanbedex.Drillhole.V2.GetCollectionStructureResponse.Parser, new[]{ "Structure" }, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.HoleList), global::Lanbedex.Drillhole.V2.HoleList.Parser, new[]{ "DrillholeIds" }, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.DatasheetIdList), global::Lanbedex.Drillhole.V2.DatasheetIdList.Parser, new[]{ "DatasheetIds" }, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.ListHolesRequest), global::Lanbedex.Drillhole.V2.ListHolesRequest.Parser, new[]{ "CollectionId", "StateId", "TransactionId" }, new[]{ "State" }, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.ListHolesResponse), global::Lanbedex.Drillhole.V2.ListHolesResponse.Parser, new[]{ "DrillholeList" }, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.HoleDataSubset), global::Lanbedex.Drillhole.V2.HoleDataSubset.Parser, new[]{ "HoleSubset", "DatasheetSubsets" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.HoleDataSubset.Types.AttributeListSubset), global::Lanbedex.Drillhole.V2.HoleDataSubset.Types.AttributeListSubset.Parser, new[]{ "AttributeIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.HoleDataSubset.Types.HoleSubset), global::Lanbedex.Drillhole.V2.HoleDataSubset.Types.HoleSubset.Parser, new[]{ "DrillholeIds", "AttributeListSubset" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.HoleDataSubset.Types.DatasheetSubset), global::Lanbedex.Drillhole.V2.HoleDataSubset.Types.DatasheetSubset.Parser, new[]{ "DatasheetId", "AttributeListSubset" }, null, null, null, null)}),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.FetchHolesRequest), global::Lanbedex.Drillhole.V2.FetchHolesRequest.Parser, new[]{ "CollectionId", "StateId", "TransactionId", "HoleDataSubset" }, new[]{ "State" }, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.FetchHolesResponse), global::Lanbedex.Drillhole.V2.FetchHolesResponse.Parser, new[]{ "Holes", "Structure" }, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.PublishHolesRequest), global::Lanbedex.Drillhole.V2.PublishHolesRequest.Parser, new[]{ "TransactionId", "CollectionId", "HoleDataSubset", "Holes", "Structure" }, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.PublishHolesResponse), global::Lanbedex.Drillhole.V2.PublishHolesResponse.Parser, null, null, null, null, null),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.PublishHolesStreamRequest), global::Lanbedex.Drillhole.V2.PublishHolesStreamRequest.Parser, new[]{ "Metadata", "StructureInfo", "HoleData" }, new[]{ "Data" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.PublishHolesStreamRequest.Types.Metadata), global::Lanbedex.Drillhole.V2.PublishHolesStreamRequest.Types.Metadata.Parser, new[]{ "TransactionId", "CollectionId", "HoleDataSubset" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.PublishHolesStreamRequest.Types.StructureInfo), global::Lanbedex.Drillhole.V2.PublishHolesStreamRequest.Types.StructureInfo.Parser, new[]{ "Structure" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.PublishHolesStreamRequest.Types.HoleData), global::Lanbedex.Drillhole.V2.PublishHolesStreamRequest.Types.HoleData.Parser, new[]{ "Holes" }, null, null, null, null)}),
                  new pbr::GeneratedClrTypeInfo(typeof(global::Lanbedex.Drillhole.V2.PublishHolesStreamResponse), global::Lanbedex.Drillhole.V2.PublishHolesStreamResponse.Parser, null, null, null, null, null)
                }));
    }
    #endregion

  }
}

#endregion Designer generated code
