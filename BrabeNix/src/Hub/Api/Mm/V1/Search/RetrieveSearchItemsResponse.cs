using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Hub.Api.Mm.V1.Search
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class RetrieveSearchItemsResponse : IMessage<RetrieveSearchItemsResponse>, IMessage, IEquatable<RetrieveSearchItemsResponse>, IDeepCloneable<RetrieveSearchItemsResponse>, IBufferMessage
    {
        public const int CustomFilterEntriesFieldNumber = 1;

        private static readonly MessageParser<RetrieveSearchItemsResponse> _parser = new MessageParser<RetrieveSearchItemsResponse>(() => new RetrieveSearchItemsResponse());

        private static readonly FieldCodec<Types.CustomFilterEntry> _repeated_customFilterEntries_codec = FieldCodec.ForMessage(10u, Types.CustomFilterEntry.Parser);

        private UnknownFieldSet _unknownFields;

        private readonly RepeatedField<Types.CustomFilterEntry> customFilterEntries_ = new RepeatedField<Types.CustomFilterEntry>();

        public static MessageParser<RetrieveSearchItemsResponse> Parser => _parser;

        public static MessageDescriptor Descriptor => SearchReflection.Descriptor.MessageTypes[1];

        MessageDescriptor IMessage.Descriptor => Descriptor;

        public RetrieveSearchItemsResponse()
        {
        }

        public RetrieveSearchItemsResponse(RetrieveSearchItemsResponse other) : this()
        {
            customFilterEntries_ = other.customFilterEntries_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public RetrieveSearchItemsResponse Clone()
        {
            return new RetrieveSearchItemsResponse(this);
        }

        public RepeatedField<Types.CustomFilterEntry> CustomFilterEntries => customFilterEntries_;

        public override bool Equals(object other)
        {
            return Equals(other as RetrieveSearchItemsResponse);
        }

        public bool Equals(RetrieveSearchItemsResponse other)
        {
            if (other == null)
            {
                return false;
            }
            if ((object)other == (object)this)
            {
                return true;
            }
            if (!customFilterEntries_.Equals(other.customFilterEntries_))
            {
                return false;
            }
            return object.Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode()
        {
            int num = 1;
            num ^= customFilterEntries_.GetHashCode();
            if (_unknownFields != null)
            {
                num ^= _unknownFields.GetHashCode();
            }
            return num;
        }

        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            customFilterEntries_.WriteTo(ref output, _repeated_customFilterEntries_codec);
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        public int CalculateSize()
        {
            int num = 0;
            num += customFilterEntries_.CalculateSize(_repeated_customFilterEntries_codec);
            if (_unknownFields != null)
            {
                num += _unknownFields.CalculateSize();
            }
            return num;
        }

        public void MergeFrom(RetrieveSearchItemsResponse other)
        {
            if (other != null)
            {
                customFilterEntries_.Add(other.customFilterEntries_);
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
            while ((num = input.ReadTag()) != 0)
            {
                if ((num & 7u) == 4)
                {
                    break;
                }
                if (num == 10)
                {
                    customFilterEntries_.AddEntriesFrom(ref input, _repeated_customFilterEntries_codec);
                }
                else
                {
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                }
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static class Types
        {
            [DebuggerDisplay("{ToString(),nq}")]
            public sealed class CustomFilterEntry : IMessage<CustomFilterEntry>, IMessage, IEquatable<CustomFilterEntry>, IDeepCloneable<CustomFilterEntry>, IBufferMessage
            {
                public const int DisplayNameFieldNumber = 1;

                public const int SearchItemsFieldNumber = 2;

                private static readonly MessageParser<CustomFilterEntry> _parser = new MessageParser<CustomFilterEntry>(() => new CustomFilterEntry());

                private static readonly FieldCodec<SearchItem> _repeated_searchItems_codec = FieldCodec.ForMessage(18u, SearchItem.Parser);

                private UnknownFieldSet _unknownFields;

                private string displayName_ = "";

                private readonly RepeatedField<SearchItem> searchItems_ = new RepeatedField<SearchItem>();

                public static MessageParser<CustomFilterEntry> Parser => _parser;

                public static MessageDescriptor Descriptor => RetrieveSearchItemsResponse.Descriptor.NestedTypes[0];

                MessageDescriptor IMessage.Descriptor => Descriptor;

                public CustomFilterEntry()
                {
                }

                public CustomFilterEntry(CustomFilterEntry other) : this()
                {
                    displayName_ = other.displayName_;
                    searchItems_ = other.searchItems_.Clone();
                    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
                }

                public CustomFilterEntry Clone()
                {
                    return new CustomFilterEntry(this);
                }

                public string DisplayName
                {
                    get
                    {
                        return displayName_;
                    }
                    set
                    {
                        displayName_ = ProtoPreconditions.CheckNotNull(value, "value");
                    }
                }

                public RepeatedField<SearchItem> SearchItems => searchItems_;

                public override bool Equals(object other)
                {
                    return Equals(other as CustomFilterEntry);
                }

                public bool Equals(CustomFilterEntry other)
                {
                    if (other == null)
                    {
                        return false;
                    }
                    if ((object)other == (object)this)
                    {
                        return true;
                    }
                    if (DisplayName != other.DisplayName)
                    {
                        return false;
                    }
                    if (!searchItems_.Equals(other.searchItems_))
                    {
                        return false;
                    }
                    return object.Equals(_unknownFields, other._unknownFields);
                }

                public override int GetHashCode()
                {
                    int num = 1;
                    if (DisplayName.Length != 0)
                    {
                        num ^= DisplayName.GetHashCode();
                    }
                    num ^= searchItems_.GetHashCode();
                    if (_unknownFields != null)
                    {
                        num ^= _unknownFields.GetHashCode();
                    }
                    return num;
                }

                public override string ToString()
                {
                    return JsonFormatter.ToDiagnosticString(this);
                }

                public void WriteTo(CodedOutputStream output)
                {
                    output.WriteRawMessage(this);
                }

                void IBufferMessage.InternalWriteTo(ref WriteContext output)
                {
                    if (DisplayName.Length != 0)
                    {
                        output.WriteRawTag(10);
                        output.WriteString(DisplayName);
                    }
                    searchItems_.WriteTo(ref output, _repeated_searchItems_codec);
                    if (_unknownFields != null)
                    {
                        _unknownFields.WriteTo(ref output);
                    }
                }

                public int CalculateSize()
                {
                    int num = 0;
                    if (DisplayName.Length != 0)
                    {
                        num += 1 + CodedOutputStream.ComputeStringSize(DisplayName);
                    }
                    num += searchItems_.CalculateSize(_repeated_searchItems_codec);
                    if (_unknownFields != null)
                    {
                        num += _unknownFields.CalculateSize();
                    }
                    return num;
                }

                public void MergeFrom(CustomFilterEntry other)
                {
                    if (other != null)
                    {
                        if (other.DisplayName.Length != 0)
                        {
                            DisplayName = other.DisplayName;
                        }
                        searchItems_.Add(other.searchItems_);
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
                    while ((num = input.ReadTag()) != 0)
                    {
                        if ((num & 7u) == 4)
                        {
                            break;
                        }
                        switch (num)
                        {
                            case 10:
                                DisplayName = input.ReadString();
                                break;
                            case 18:
                                searchItems_.AddEntriesFrom(ref input, _repeated_searchItems_codec);
                                break;
                            default:
                                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                                break;
                        }
                    }
                }
            }
        }
    }
}
