/*
 * Defines a protobuf message that declares no fields of its own, so every field read while parsing
 * is kept in the unknown-field set and written back out unchanged. Parsing goes from
 * MergeFrom(CodedInputStream) through ReadRawMessage into InternalMergeFrom, and writing goes from
 * WriteTo through WriteRawMessage into InternalWriteTo. Equality, hashing, size and merging all
 * depend only on `_unknownFields`. The type's descriptor is entry 0 of the file descriptor built
 * in SearchReflection.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Hub.Api.Mm.V1.Search
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class RetrieveDataTypeSearchItemsRequest : IMessage<RetrieveDataTypeSearchItemsRequest>, IMessage, IEquatable<RetrieveDataTypeSearchItemsRequest>, IDeepCloneable<RetrieveDataTypeSearchItemsRequest>, IBufferMessage
    {
        /// <summary>
        /// Shared parser whose factory makes a fresh, empty instance for each message it parses.
        /// </summary>
        private static readonly MessageParser<RetrieveDataTypeSearchItemsRequest> _parser = new MessageParser<RetrieveDataTypeSearchItemsRequest>(() => new RetrieveDataTypeSearchItemsRequest());

        /// <summary>
        /// Stays null until an unknown field is parsed or merged in, so every member checks it for
        /// null before using it.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        public static MessageParser<RetrieveDataTypeSearchItemsRequest> Parser => _parser;

        /// <summary>
        /// Index 0 only works because this type is first in the GeneratedClrTypeInfo array in
        /// SearchReflection; reordering that array would hand this class another message's
        /// descriptor.
        /// </summary>
        public static MessageDescriptor Descriptor => SearchReflection.Descriptor.MessageTypes[0];

        MessageDescriptor IMessage.Descriptor => Descriptor;

        public RetrieveDataTypeSearchItemsRequest()
        {
        }

        public RetrieveDataTypeSearchItemsRequest(RetrieveDataTypeSearchItemsRequest other) : this()
        {
            // Copies the other message's unknown fields so the clone does not share that set with
            // the original.
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public RetrieveDataTypeSearchItemsRequest Clone()
        {
            return new RetrieveDataTypeSearchItemsRequest(this);
        }

        public override bool Equals(object other)
        {
            return Equals(other as RetrieveDataTypeSearchItemsRequest);
        }

        public bool Equals(RetrieveDataTypeSearchItemsRequest other)
        {
            if (other == null)
            {
                return false;
            }
            if ((object)other == (object)this)
            {
                return true;
            }
            // Two instances that have never seen unknown fields both hold null here, and
            // object.Equals treats that pair as equal.
            return object.Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode()
        {
            // With no unknown fields the hash stays 1, so all empty instances hash alike.
            int num = 1;
            if (_unknownFields != null)
            {
                num ^= _unknownFields.GetHashCode();
            }
            return num;
        }

        public override string ToString()
        {
            // Also what the DebuggerDisplay attribute shows in the debugger.
            return JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        public int CalculateSize()
        {
            // A message with no unknown fields encodes to zero bytes.
            int num = 0;
            if (_unknownFields != null)
            {
                num += _unknownFields.CalculateSize();
            }
            return num;
        }

        public void MergeFrom(RetrieveDataTypeSearchItemsRequest other)
        {
            if (other != null)
            {
                // A null argument is ignored, and any unknown fields from the other message are
                // added to this one's.
                _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }
        }

        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint num;
            // ReadTag returns 0 at the end of input, which ends the loop.
            while ((num = input.ReadTag()) != 0)
            {
                // The low three bits are the wire type, and 4 means end-group; for example, tag 12
                // is field 1 with wire type 4, so parsing stops and the enclosing group reader
                // resumes.
                if ((num & 7u) == 4)
                {
                    break;
                }
                // Every other tag, whatever its field number, is kept as an unknown field together
                // with its value.
                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }
    }
}
