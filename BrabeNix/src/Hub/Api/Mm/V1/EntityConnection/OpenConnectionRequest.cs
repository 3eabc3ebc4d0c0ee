using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using scg = global::System.Collections.Generic;

namespace Hub.Api.Mm.V1.EntityConnection
{
    /// <summary>
    ///Connection management messages
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class OpenConnectionRequest : pb::IMessage<OpenConnectionRequest> , pb::IBufferMessage
    {
        private pb::UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pb::MessageParser<OpenConnectionRequest> Parser { get; } = new pb::MessageParser<OpenConnectionRequest>(() => new OpenConnectionRequest());
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            get { return global::Hub.Api.Mm.V1.EntityConnection.EntityConnectionReflection.Descriptor.MessageTypes[0]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor { get { return Descriptor; } }
        /// <summary>Field number for the "connection_id" field.</summary>
        public const int ConnectionIdFieldNumber = 1;
        private string connectionId_ = "";
        /// <summary>Field number for the "entity_ids" field.</summary>
        public const int EntityIdsFieldNumber = 2;
        private static readonly pb::FieldCodec<string> _repeated_entityIds_codec = pb::FieldCodec.ForString(18);
        private readonly pbc::RepeatedField<string> entityIds_ = new pbc::RepeatedField<string>();

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public OpenConnectionRequest() {}

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public OpenConnectionRequest(OpenConnectionRequest other) : this() {
            connectionId_ = other.connectionId_;
            entityIds_ = other.entityIds_.Clone();
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public OpenConnectionRequest Clone() {
            return new OpenConnectionRequest(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string ConnectionId {
            get { return connectionId_; }
            set {
                connectionId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public pbc::RepeatedField<string> EntityIds {
            get { return entityIds_; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as OpenConnectionRequest);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(OpenConnectionRequest other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (ConnectionId != other.ConnectionId) return false;
            if(!entityIds_.Equals(other.entityIds_)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            if (ConnectionId.Length != 0) hash ^= ConnectionId.GetHashCode();
            hash ^= entityIds_.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString() {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            if (ConnectionId.Length != 0) {
                output.WriteRawTag(10);
                output.WriteString(ConnectionId);
            }
            entityIds_.WriteTo(ref output, _repeated_entityIds_codec);
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (ConnectionId.Length != 0) {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(ConnectionId);
            }
            size += entityIds_.CalculateSize(_repeated_entityIds_codec);
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(OpenConnectionRequest other) {
            if (other == null) {
                return;
            }
            if (other.ConnectionId.Length != 0) {
                ConnectionId = other.ConnectionId;
            }
            entityIds_.Add(other.entityIds_);
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                if ((tag & 7) == 4) {
                    // Abort on any end group tag.
                    return;
                }

                switch(tag) {
                    default: {
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    }
                    case 10: {
                        ConnectionId = input.ReadString();
                        break;
                    }
                    case 18: {
                        entityIds_.AddEntriesFrom(ref input, _repeated_entityIds_codec);
                        break;
                    }
                }
            }
        }
    }
}
