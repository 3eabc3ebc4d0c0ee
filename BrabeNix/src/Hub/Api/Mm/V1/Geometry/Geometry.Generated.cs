/*
 * Holds polygon geometry as two protobuf messages, each of which keeps its fields, reads and
 * writes the binary wire format, and supports copying, merging, value equality and a JSON
 * diagnostic string. Polygon carries an optional PolyPoint, an optional outer Ring and a list of
 * inner Rings. PolyPolygon carries a list of Polygons plus optional GeometryAttributeSchema, so
 * writing or parsing it recurses into each Polygon through a field codec. Output runs WriteTo,
 * WriteRawMessage, then InternalWriteTo, and input runs MergeFrom(CodedInputStream),
 * ReadRawMessage, then InternalMergeFrom. CalculateSize has to count exactly the bytes
 * InternalWriteTo emits, and tags neither class handles are kept in _unknownFields and written
 * back out.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Hub.Api.Mm.V1.Geometry {

  /// <summary>
  /// A polygon is a 2-dimensional closed shape with an exterior bounday and
  /// optional holes in the interior. It consists of one or two closed rings.
  ///
  /// A polygon is represented using a lat/lon coordinate system.
  ///
  /// For a normative description of the polygon internal consistency rules, see:
  /// https://www.opengeospatial.org/standards/sfa
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class Polygon : pb::IMessage<Polygon>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory gives each parse a fresh empty Polygon for InternalMergeFrom to
    /// fill.
    /// </summary>
    private static readonly pb::MessageParser<Polygon> _parser = new pb::MessageParser<Polygon>(() => new Polygon());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Polygon> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 11 is this message's position in the geometry file's message list, so it has to
      // follow that list if messages there are added or reordered.
      get { return global::Hub.Api.Mm.V1.Geometry.GeometryReflection.Descriptor.MessageTypes[11]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Holds fields whose tags this class does not handle, so they survive a parse and rewrite; it
    /// stays null until one is read or merged.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Polygon() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Polygon(Polygon other) : this() {
      // Nested messages are cloned rather than shared, so editing the copy leaves the source
      // untouched; a null source field stays null.
      polyPoint_ = other.polyPoint_ != null ? other.polyPoint_.Clone() : null;
      outerRing_ = other.outerRing_ != null ? other.outerRing_.Clone() : null;
      // The list field is never null, so it is cloned without a check.
      innerRings_ = other.innerRings_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Polygon Clone() {
      return new Polygon(this);
    }

    /// <summary>Field number for the "poly_point" field.</summary>
    public const int PolyPointFieldNumber = 1;
    private global::Hub.Api.Mm.V1.Geometry.PolyPoint polyPoint_;
    /// <summary>
    /// Custom encoded polygon. This yields ~3x compression compared to the raw
    /// geometry.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Hub.Api.Mm.V1.Geometry.PolyPoint PolyPoint {
      get { return polyPoint_; }
      set {
        // Null is allowed and marks the field absent, so writing, sizing and merging skip it.
        polyPoint_ = value;
      }
    }

    /// <summary>Field number for the "outer_ring" field.</summary>
    public const int OuterRingFieldNumber = 2;
    private global::Hub.Api.Mm.V1.Geometry.Ring outerRing_;
    /// <summary>
    /// a polygon without holes will only have an exterior ring; one with
    /// holes must have a single exterior ring plus one or more interior rings
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Hub.Api.Mm.V1.Geometry.Ring OuterRing {
      get { return outerRing_; }
      set {
        outerRing_ = value;
      }
    }

    /// <summary>Field number for the "inner_rings" field.</summary>
    public const int InnerRingsFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3 with wire type 2 (3 &lt;&lt; 3 | 2), the length-delimited form each inner
    /// Ring is written and read with.
    /// </summary>
    private static readonly pb::FieldCodec<global::Hub.Api.Mm.V1.Geometry.Ring> _repeated_innerRings_codec
        = pb::FieldCodec.ForMessage(26, global::Hub.Api.Mm.V1.Geometry.Ring.Parser);
    private readonly pbc::RepeatedField<global::Hub.Api.Mm.V1.Geometry.Ring> innerRings_ = new pbc::RepeatedField<global::Hub.Api.Mm.V1.Geometry.Ring>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Hub.Api.Mm.V1.Geometry.Ring> InnerRings {
      // There is no setter: callers add or remove Rings in place, and the list stays readonly and
      // non-null.
      get { return innerRings_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Polygon);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Polygon other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals counts two null fields as equal and otherwise calls the nested message's
      // Equals, so a Polygon with no outer ring matches another without one.
      if (!object.Equals(PolyPoint, other.PolyPoint)) return false;
      if (!object.Equals(OuterRing, other.OuterRing)) return false;
      // Lists match only when they hold equal Rings in the same order.
      if(!innerRings_.Equals(other.innerRings_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Fields are combined by XOR from a seed of 1, skipping absent nested messages, so messages
      // equal under Equals hash alike.
      int hash = 1;
      if (polyPoint_ != null) hash ^= PolyPoint.GetHashCode();
      if (outerRing_ != null) hash ^= OuterRing.GetHashCode();
      hash ^= innerRings_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as diagnostic JSON, which the DebuggerDisplay attribute also shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to InternalWriteTo through the buffer-based writer.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (polyPoint_ != null) {
        // Tag 10 is field 1, length-delimited (1 << 3 | 2); WriteMessage then adds the length
        // prefix and the body.
        output.WriteRawTag(10);
        output.WriteMessage(PolyPoint);
      }
      if (outerRing_ != null) {
        // Tag 18 is 2 << 3 | 2, for the outer ring.
        output.WriteRawTag(18);
        output.WriteMessage(OuterRing);
      }
      // Each Ring is written with its own tag 26 and length; an empty list writes nothing.
      innerRings_.WriteTo(ref output, _repeated_innerRings_codec);
      if (_unknownFields != null) {
        // Unknown fields go last, after the known ones, so a parsed message is written out again
        // with them intact.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (polyPoint_ != null) {
        // One byte for tag 10 plus the nested size with its length prefix; this must match what
        // InternalWriteTo writes, since the runtime sizes its output from this count.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PolyPoint);
      }
      if (outerRing_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(OuterRing);
      }
      // Adds tag, length prefix and body for every inner Ring, and zero when the list is empty.
      size += innerRings_.CalculateSize(_repeated_innerRings_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Polygon other) {
      // Merging null does nothing rather than throwing.
      if (other == null) {
        return;
      }
      if (other.polyPoint_ != null) {
        if (polyPoint_ == null) {
          // An empty target is created first, so the incoming PolyPoint merges field by field
          // instead of replacing the reference; an existing target keeps any fields the source
          // lacks.
          PolyPoint = new global::Hub.Api.Mm.V1.Geometry.PolyPoint();
        }
        PolyPoint.MergeFrom(other.PolyPoint);
      }
      if (other.outerRing_ != null) {
        if (outerRing_ == null) {
          OuterRing = new global::Hub.Api.Mm.V1.Geometry.Ring();
        }
        OuterRing.MergeFrom(other.OuterRing);
      }
      // Repeated fields append: merging a source with 2 inner rings into a target with 1 leaves 3.
      innerRings_.Add(other.innerRings_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads fields from the stream into this instance, so values already set stay unless the
      // stream supplies them again.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input or of the current length-limited message, which ends
      // the loop.
      while ((tag = input.ReadTag()) != 0) {
      // The low 3 bits hold the wire type, and 4 marks the end of a group, so control goes back to
      // the enclosing parser.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any other tag is stored with its value in _unknownFields rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (polyPoint_ == null) {
              PolyPoint = new global::Hub.Api.Mm.V1.Geometry.PolyPoint();
            }
            // A repeated tag 10 merges into the same PolyPoint instead of replacing it, following
            // protobuf's rule for singular message fields seen more than once.
            input.ReadMessage(PolyPoint);
            break;
          }
          case 18: {
            if (outerRing_ == null) {
              OuterRing = new global::Hub.Api.Mm.V1.Geometry.Ring();
            }
            input.ReadMessage(OuterRing);
            break;
          }
          case 26: {
            // Reads one Ring per occurrence of tag 26 and appends it.
            innerRings_.AddEntriesFrom(ref input, _repeated_innerRings_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// A polygon is a 2-dimensional closed shape with an exterior bounday and
  /// optional holes in the interior. It consists of one or two closed rings.
  ///
  /// A polygon is represented using a lat/lon coordinate system.
  ///
  /// For a normative description of the polygon internal consistency rules, see:
  /// https://www.opengeospatial.org/standards/sfa
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class PolyPolygon : pb::IMessage<PolyPolygon>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser that creates an empty PolyPolygon for each parse.
    /// </summary>
    private static readonly pb::MessageParser<PolyPolygon> _parser = new pb::MessageParser<PolyPolygon>(() => new PolyPolygon());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<PolyPolygon> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 12 places this message right after Polygon in the geometry file's message list.
      get { return global::Hub.Api.Mm.V1.Geometry.GeometryReflection.Descriptor.MessageTypes[12]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PolyPolygon() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PolyPolygon(PolyPolygon other) : this() {
      // Cloning the list clones each Polygon, so the copy shares no Polygon instances with the
      // source.
      polygons_ = other.polygons_.Clone();
      geometryAttributes_ = other.geometryAttributes_ != null ? other.geometryAttributes_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PolyPolygon Clone() {
      return new PolyPolygon(this);
    }

    /// <summary>Field number for the "polygons" field.</summary>
    public const int PolygonsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1, length-delimited; each Polygon in the list is written and read as its own
    /// tagged entry.
    /// </summary>
    private static readonly pb::FieldCodec<global::Hub.Api.Mm.V1.Geometry.Polygon> _repeated_polygons_codec
        = pb::FieldCodec.ForMessage(10, global::Hub.Api.Mm.V1.Geometry.Polygon.Parser);
    private readonly pbc::RepeatedField<global::Hub.Api.Mm.V1.Geometry.Polygon> polygons_ = new pbc::RepeatedField<global::Hub.Api.Mm.V1.Geometry.Polygon>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Hub.Api.Mm.V1.Geometry.Polygon> Polygons {
      get { return polygons_; }
    }

    /// <summary>Field number for the "geometry_attributes" field.</summary>
    public const int GeometryAttributesFieldNumber = 5;
    /// <summary>
    /// Field number 5 gives tag 42 (5 &lt;&lt; 3 | 2); tags for fields 2 to 4 are not handled here
    /// and land in _unknownFields.
    /// </summary>
    private global::Hub.Api.Mm.V1.Geometry.GeometryAttributeSchema geometryAttributes_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Hub.Api.Mm.V1.Geometry.GeometryAttributeSchema GeometryAttributes {
      get { return geometryAttributes_; }
      set {
        // Assigning null drops the attributes from output on the next write.
        geometryAttributes_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as PolyPolygon);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(PolyPolygon other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Polygon lists compare element by element in order, each through Polygon.Equals.
      if(!polygons_.Equals(other.polygons_)) return false;
      if (!object.Equals(GeometryAttributes, other.GeometryAttributes)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // The list hash is always mixed in, even for an empty list, while the attributes join only
      // when present.
      hash ^= polygons_.GetHashCode();
      if (geometryAttributes_ != null) hash ^= GeometryAttributes.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Polygons are written before the attributes, in field-number order, while the parser
      // accepts them in any order.
      polygons_.WriteTo(ref output, _repeated_polygons_codec);
      if (geometryAttributes_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(GeometryAttributes);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Sums the per-element tag, length prefix and Polygon.CalculateSize over the list.
      size += polygons_.CalculateSize(_repeated_polygons_codec);
      if (geometryAttributes_ != null) {
        // Tag 42 fits in one byte because the field number is below 16.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GeometryAttributes);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(PolyPolygon other) {
      if (other == null) {
        return;
      }
      // Source polygons are appended after the existing ones, not matched up by position.
      polygons_.Add(other.polygons_);
      if (other.geometryAttributes_ != null) {
        if (geometryAttributes_ == null) {
          // A fresh schema is created so that merging copies the source's fields instead of
          // sharing its instance.
          GeometryAttributes = new global::Hub.Api.Mm.V1.Geometry.GeometryAttributeSchema();
        }
        GeometryAttributes.MergeFrom(other.GeometryAttributes);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Same read loop as Polygon: stop at tag 0, stop on an end-group tag, and otherwise dispatch
      // on the full tag.
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each tag 10 adds one Polygon, parsed by Polygon's own read loop.
            polygons_.AddEntriesFrom(ref input, _repeated_polygons_codec);
            break;
          }
          case 42: {
            if (geometryAttributes_ == null) {
              GeometryAttributes = new global::Hub.Api.Mm.V1.Geometry.GeometryAttributeSchema();
            }
            // Repeated tag 42 entries merge into one GeometryAttributeSchema.
            input.ReadMessage(GeometryAttributes);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
