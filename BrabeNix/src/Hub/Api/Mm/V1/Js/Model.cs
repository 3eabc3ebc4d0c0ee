/*
 * Defines four protocol buffer message classes for session definition and lookup: two carry no
 * declared fields, one carries an optional nested ExceptionInformation message, and one carries
 * four string fields. Each class has the same shape: a static parser and descriptor, a copy
 * constructor behind Clone, value equality and hashing, and a write path and a read path that meet
 * in the IBufferMessage methods. Writing goes from WriteTo to InternalWriteTo, which emits set
 * fields in field-number order and then any retained unknown fields. Reading goes from MergeFrom
 * to InternalMergeFrom, which loops over wire tags until the input ends or a group closes, keeping
 * unrecognized fields in _unknownFields so they survive a parse and reserialize round trip.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Hub.Api.Mm.V1.Js
{
    /// <summary>
    /// Message with no declared fields, so its content, equality and size come only from unknown
    /// fields read into it; a fresh instance serializes to zero bytes and equals any other fresh
    /// instance.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class DefineSessionResolve : IMessage<DefineSessionResolve>, IMessage, IEquatable<DefineSessionResolve>, IDeepCloneable<DefineSessionResolve>, IBufferMessage
    {
        /// <summary>
        /// Shared parser whose factory gives each parse a new empty instance for InternalMergeFrom
        /// to fill.
        /// </summary>
        private static readonly MessageParser<DefineSessionResolve> _parser = new MessageParser<DefineSessionResolve>(() => new DefineSessionResolve());
        /// <summary>
        /// Holds wire fields this class does not declare; it stays null until one is seen, and
        /// every member here treats null as empty.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public static MessageParser<DefineSessionResolve> Parser => _parser;

        /// <summary>
        /// Looks the descriptor up by position in the reflection descriptor's message list, so this
        /// index (and 5, 6 and 7 for the classes below) must stay in step with that list's order.
        /// </summary>
        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => DatahubReflection.Descriptor.MessageTypes[4];

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public DefineSessionResolve()
        {
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public DefineSessionResolve(DefineSessionResolve other) : this()
        {
            // UnknownFieldSet.Clone builds a separate set, so later merges into the copy do not
            // change the source.
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public DefineSessionResolve Clone() => new DefineSessionResolve(this);

        /// <summary>
        /// The as cast turns a null or an object of another type into null, which the typed Equals
        /// answers with false.
        /// </summary>
        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override bool Equals(object other) => Equals(other as DefineSessionResolve);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public bool Equals(DefineSessionResolve other)
        {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;
            // With no declared fields, equality rests only on unknown fields; two instances that
            // read none both hold null, and Equals(null, null) is true.
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Seed 1 is mixed by XOR, so an instance with no unknown fields hashes to exactly 1,
            // consistent with the equality rule above.
            int hash = 1;
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Renders the message as JSON for diagnostics; the DebuggerDisplay attribute on the class
        /// shows this text in the debugger.
        /// </summary>
        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

        /// <summary>
        /// Hands the stream to the buffer-based writer, which calls InternalWriteTo below.
        /// </summary>
        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (_unknownFields != null) _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            // Only unknown fields contribute, so the size stays 0 until an unknown field has been
            // read or merged in.
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void MergeFrom(DefineSessionResolve other)
        {
            // A null source is ignored rather than rejected.
            if (other == null) return;
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        /// <summary>
        /// Delegates to the buffer-based reader, which calls InternalMergeFrom; data merges into
        /// existing state instead of replacing it.
        /// </summary>
        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input or of the current length-limited message,
            // which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // The low three bits of a tag are the wire type, and 4 is END_GROUP, so when this
                // message is read as a group its closing tag stops the parse and leaves the rest
                // to the caller.
                if ((tag & 7) == 4) return;
                // Every tag is unknown here, so each field is stored whole and written back out by
                // InternalWriteTo.
                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }
    }

    /// <summary>
    /// Message whose one declared field, number 1, holds an ExceptionInformation submessage; the
    /// field is null until set or read, and null means absent on the wire.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class DefineSessionReject : IMessage<DefineSessionReject>, IMessage, IEquatable<DefineSessionReject>, IDeepCloneable<DefineSessionReject>, IBufferMessage
    {
        /// <summary>
        /// Field number 1 is also encoded in tag 10, which the write and read paths use.
        /// </summary>
        public const int ExceptionInformationFieldNumber = 1;

        private static readonly MessageParser<DefineSessionReject> _parser = new MessageParser<DefineSessionReject>(() => new DefineSessionReject());
        private UnknownFieldSet _unknownFields;
        /// <summary>
        /// Null marks the field as unset, the only state in which field 1 is not written.
        /// </summary>
        private global::Hub.Api.Mm.V1.Js.Exception.ExceptionInformation exceptionInformation_;

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public static MessageParser<DefineSessionReject> Parser => _parser;

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => DatahubReflection.Descriptor.MessageTypes[5];

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public DefineSessionReject()
        {
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public DefineSessionReject(DefineSessionReject other) : this()
        {
            // The submessage is cloned rather than shared, so editing the copy's
            // ExceptionInformation leaves the source intact; a null source field stays null.
            exceptionInformation_ = other.exceptionInformation_?.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public DefineSessionReject Clone() => new DefineSessionReject(this);

        /// <summary>
        /// The setter accepts null, which clears the field; unlike the string properties of
        /// GetDefinedSessionResolve there is no null check.
        /// </summary>
        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public global::Hub.Api.Mm.V1.Js.Exception.ExceptionInformation ExceptionInformation
        {
            get => exceptionInformation_;
            set => exceptionInformation_ = value;
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override bool Equals(object other) => Equals(other as DefineSessionReject);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public bool Equals(DefineSessionReject other)
        {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;
            // Static object.Equals handles null on either side and otherwise defers to
            // ExceptionInformation's own equality, so an unset field equals only another unset
            // field.
            if (!Equals(ExceptionInformation, other.ExceptionInformation)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            // An unset submessage adds nothing, so an empty DefineSessionReject hashes to 1 like
            // the field-less messages.
            if (exceptionInformation_ != null) hash ^= ExceptionInformation.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (exceptionInformation_ != null)
            {
                // Tag 10 is (1 << 3) | 2: field 1 with wire type 2, a length-delimited payload,
                // which WriteMessage prefixes with the submessage's length.
                output.WriteRawTag(10);
                output.WriteMessage(ExceptionInformation);
            }
            if (_unknownFields != null) _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            // One byte for tag 10 plus the length-prefixed submessage; for example a 20-byte
            // ExceptionInformation adds 1 + 1 + 20 = 22 bytes, since a length below 128 fits in
            // one varint byte.
            if (exceptionInformation_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(ExceptionInformation);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void MergeFrom(DefineSessionReject other)
        {
            if (other == null) return;
            // Merges into the existing submessage instead of replacing it, creating an empty one
            // first if needed, so fields already set here survive unless the source sets them too.
            if (other.exceptionInformation_ != null)
            {
                if (exceptionInformation_ == null)
                {
                    ExceptionInformation = new global::Hub.Api.Mm.V1.Js.Exception.ExceptionInformation();
                }
                ExceptionInformation.MergeFrom(other.ExceptionInformation);
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4) return;
                switch (tag)
                {
                    // If field 1 appears more than once in the stream, each occurrence merges into
                    // the submessage already read rather than replacing it, matching
                    // MergeFrom(DefineSessionReject).
                    case 10:
                        if (exceptionInformation_ == null)
                        {
                            ExceptionInformation = new global::Hub.Api.Mm.V1.Js.Exception.ExceptionInformation();
                        }
                        input.ReadMessage(ExceptionInformation);
                        break;
                    default:
                        // Any other tag is kept as unknown, including field 1 sent with a
                        // different wire type, since that yields a tag other than 10.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Field-less message built like DefineSessionResolve: its content, equality, hash and size
    /// come only from unknown fields, so a new instance writes zero bytes.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class GetDefinedSessionRequest : IMessage<GetDefinedSessionRequest>, IMessage, IEquatable<GetDefinedSessionRequest>, IDeepCloneable<GetDefinedSessionRequest>, IBufferMessage
    {
        private static readonly MessageParser<GetDefinedSessionRequest> _parser = new MessageParser<GetDefinedSessionRequest>(() => new GetDefinedSessionRequest());
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public static MessageParser<GetDefinedSessionRequest> Parser => _parser;

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => DatahubReflection.Descriptor.MessageTypes[6];

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public GetDefinedSessionRequest()
        {
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public GetDefinedSessionRequest(GetDefinedSessionRequest other) : this()
        {
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public GetDefinedSessionRequest Clone() => new GetDefinedSessionRequest(this);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override bool Equals(object other) => Equals(other as GetDefinedSessionRequest);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public bool Equals(GetDefinedSessionRequest other)
        {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (_unknownFields != null) _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void MergeFrom(GetDefinedSessionRequest other)
        {
            if (other == null) return;
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            // Same tag loop as DefineSessionResolve: it stops at the end of input or at an
            // END_GROUP tag and stores everything else as unknown.
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4) return;
                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }
    }

    /// <summary>
    /// Message with four string fields, numbers 1 to 4; each defaults to the empty string, which
    /// serves as the unset value, so getters never return null and empty strings are never written.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class GetDefinedSessionResolve : IMessage<GetDefinedSessionResolve>, IMessage, IEquatable<GetDefinedSessionResolve>, IDeepCloneable<GetDefinedSessionResolve>, IBufferMessage
    {
        public const int ConnectionPointFieldNumber = 1;
        public const int SiteIdFieldNumber = 2;
        public const int WorkspaceIdFieldNumber = 3;
        public const int ProjectIdFieldNumber = 4;

        private static readonly MessageParser<GetDefinedSessionResolve> _parser = new MessageParser<GetDefinedSessionResolve>(() => new GetDefinedSessionResolve());
        private UnknownFieldSet _unknownFields;
        /// <summary>
        /// Initialized to empty so the Length checks in hashing, writing and sizing never meet
        /// null.
        /// </summary>
        private string connectionPoint_ = "";
        private string siteId_ = "";
        private string workspaceId_ = "";
        private string projectId_ = "";

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public static MessageParser<GetDefinedSessionResolve> Parser => _parser;

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => DatahubReflection.Descriptor.MessageTypes[7];

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public GetDefinedSessionResolve()
        {
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public GetDefinedSessionResolve(GetDefinedSessionResolve other) : this()
        {
            // Strings are immutable, so sharing the references still gives an independent copy;
            // only the unknown field set needs cloning.
            connectionPoint_ = other.connectionPoint_;
            siteId_ = other.siteId_;
            workspaceId_ = other.workspaceId_;
            projectId_ = other.projectId_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public GetDefinedSessionResolve Clone() => new GetDefinedSessionResolve(this);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public string ConnectionPoint
        {
            get => connectionPoint_;
            // CheckNotNull throws ArgumentNullException for null, keeping the never-null rule the
            // other members rely on; to clear a field, assign the empty string.
            set => connectionPoint_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public string SiteId
        {
            get => siteId_;
            set => siteId_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public string WorkspaceId
        {
            get => workspaceId_;
            set => workspaceId_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public string ProjectId
        {
            get => projectId_;
            set => projectId_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override bool Equals(object other) => Equals(other as GetDefinedSessionResolve);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public bool Equals(GetDefinedSessionResolve other)
        {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;
            // String != compares by value, so the same text held by different instances counts as
            // equal.
            if (ConnectionPoint != other.ConnectionPoint) return false;
            if (SiteId != other.SiteId) return false;
            if (WorkspaceId != other.WorkspaceId) return false;
            if (ProjectId != other.ProjectId) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            // Empty strings are skipped, which stays consistent with Equals because empty fields
            // compare equal; with only SiteId set the result is 1 ^ SiteId.GetHashCode().
            if (ConnectionPoint.Length != 0) hash ^= ConnectionPoint.GetHashCode();
            if (SiteId.Length != 0) hash ^= SiteId.GetHashCode();
            if (WorkspaceId.Length != 0) hash ^= WorkspaceId.GetHashCode();
            if (ProjectId.Length != 0) hash ^= ProjectId.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output) => output.WriteRawMessage(this);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            // Fields go out in field-number order and only when non-empty, so an all-empty message
            // with no unknown fields writes nothing.
            if (ConnectionPoint.Length != 0)
            {
                // Tags 10, 18, 26 and 34 are fields 1 to 4, each shifted left by 3 and ORed with
                // wire type 2; for example 18 = (2 << 3) | 2.
                output.WriteRawTag(10);
                output.WriteString(ConnectionPoint);
            }
            if (SiteId.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(SiteId);
            }
            if (WorkspaceId.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteString(WorkspaceId);
            }
            if (ProjectId.Length != 0)
            {
                output.WriteRawTag(34);
                output.WriteString(ProjectId);
            }
            if (_unknownFields != null) _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            // Each set field costs one tag byte plus ComputeStringSize, which covers the varint
            // length prefix and the UTF-8 bytes; a ConnectionPoint of "abc" adds 1 + 1 + 3 = 5
            // bytes.
            if (ConnectionPoint.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(ConnectionPoint);
            if (SiteId.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(SiteId);
            if (WorkspaceId.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(WorkspaceId);
            if (ProjectId.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(ProjectId);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void MergeFrom(GetDefinedSessionResolve other)
        {
            if (other == null) return;
            // Only non-empty source values overwrite, so merging a message whose SiteId is empty
            // keeps this SiteId; a merge can never reset a field to empty.
            if (other.ConnectionPoint.Length != 0) ConnectionPoint = other.ConnectionPoint;
            if (other.SiteId.Length != 0) SiteId = other.SiteId;
            if (other.WorkspaceId.Length != 0) WorkspaceId = other.WorkspaceId;
            if (other.ProjectId.Length != 0) ProjectId = other.ProjectId;
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input) => input.ReadRawMessage(this);

        [DebuggerNonUserCode, GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4) return;
                // Each case assigns rather than appends, so a string field that appears more than
                // once in the stream ends with the last value read.
                switch (tag)
                {
                    case 10:
                        ConnectionPoint = input.ReadString();
                        break;
                    case 18:
                        SiteId = input.ReadString();
                        break;
                    case 26:
                        WorkspaceId = input.ReadString();
                        break;
                    case 34:
                        ProjectId = input.ReadString();
                        break;
                    default:
                        // Unrecognized tags are kept as unknown and written back after the known
                        // fields, including fields 1 to 4 arriving with a wire type other than 2.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
