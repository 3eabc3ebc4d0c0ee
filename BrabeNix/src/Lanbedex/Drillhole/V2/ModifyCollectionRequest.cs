/*
 * Defines the protobuf message that records one change to a collection, together with its seven
 * nested payload messages. A request carries an optional TransactionId and CollectionId and at
 * most one modification, held in a oneof: assigning any of the seven modification properties
 * replaces whatever modification was set before. Persistance builds one request per edit, and
 * Write_Change_Log writes its binary form to a change log file. Parsing, merging, cloning,
 * equality and size calculation follow the standard Google.Protobuf message contract, keyed by the
 * field numbers declared below.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Lanbedex.Drillhole.V2
{
    /// <summary>
    /// A single modification of a collection, written to the change log.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class ModifyCollectionRequest : IMessage<ModifyCollectionRequest>, IMessage, System.IEquatable<ModifyCollectionRequest>, IDeepCloneable<ModifyCollectionRequest>, IBufferMessage
    {
        /// <summary>
        /// A single shared parser whose factory gives each parse a new empty instance to fill.
        /// </summary>
        private static readonly MessageParser<ModifyCollectionRequest> _parser = new MessageParser<ModifyCollectionRequest>(() => new ModifyCollectionRequest());
        /// <summary>
        /// Holds fields read from input that this type does not know, so they survive a
        /// parse-and-rewrite round trip; it is null until the first such field appears.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        /// <summary>
        /// Wire format field numbers: the transaction id is 1 and the collection id is 2, while the
        /// modification choices use 5 to 11. Numbers 3 and 4 are not used by this type, so input
        /// carrying them lands in the unknown fields.
        /// </summary>
        public const int TransactionIdFieldNumber = 1;
        private TransactionId transactionId_;
        public const int CollectionIdFieldNumber = 2;
        private CollectionId collectionId_;
        /// <summary>
        /// The oneof members share this numbering with ModificationOneofCase, so each enum value
        /// equals its field number.
        /// </summary>
        public const int AddAttributeFieldNumber = 5;
        public const int DeleteAttributeFieldNumber = 6;
        public const int UpdateAttributeFieldNumber = 7;
        public const int AddDatasheetFieldNumber = 8;
        public const int DeleteDatasheetFieldNumber = 9;
        public const int UpdateDatasheetFieldNumber = 10;
        public const int UpdateDescriptionFieldNumber = 11;

        /// <summary>
        /// The single stored modification, typed object because it may be any of seven message
        /// types; modificationCase_ says which type it is.
        /// </summary>
        private object modification_;
        /// <summary>
        /// None is set exactly when modification_ is null.
        /// </summary>
        private ModificationOneofCase modificationCase_ = ModificationOneofCase.None;

        public static MessageParser<ModifyCollectionRequest> Parser
        {
            // Parser.ParseFrom(bytes) builds a request from the binary form that Write_Change_Log
            // writes.
            get { return _parser; }
        }

        public static MessageDescriptor Descriptor
        {
            // Index 14 selects this message among the message types of
            // DrillholeServiceReflection.Descriptor, and the nested types' descriptors are taken
            // from it by position.
            get { return DrillholeServiceReflection.Descriptor.MessageTypes[14]; }
        }

        MessageDescriptor IMessage.Descriptor
        {
            // The interface property forwards to the static descriptor, so code that holds only an
            // IMessage can reach it.
            get { return Descriptor; }
        }

        /// <summary>
        /// A new request has no ids, case None and no unknown fields, and encodes to zero bytes.
        /// </summary>
        public ModifyCollectionRequest()
        {
        }

        public ModifyCollectionRequest(ModifyCollectionRequest other) : this()
        {
            // The copy constructor deep-clones both ids, so later edits to the copy do not reach
            // the original's id objects.
            transactionId_ = other.transactionId_ != null ? other.transactionId_.Clone() : null;
            collectionId_ = other.collectionId_ != null ? other.collectionId_.Clone() : null;
            // Only the active modification is cloned, through its property setter, which also sets
            // the copy's case; a source with case None leaves the copy at None.
            switch (other.ModificationCase)
            {
                case ModificationOneofCase.AddAttribute:
                    AddAttribute = other.AddAttribute.Clone();
                    break;
                case ModificationOneofCase.DeleteAttribute:
                    DeleteAttribute = other.DeleteAttribute.Clone();
                    break;
                case ModificationOneofCase.UpdateAttribute:
                    UpdateAttribute = other.UpdateAttribute.Clone();
                    break;
                case ModificationOneofCase.AddDatasheet:
                    AddDatasheet = other.AddDatasheet.Clone();
                    break;
                case ModificationOneofCase.DeleteDatasheet:
                    DeleteDatasheet = other.DeleteDatasheet.Clone();
                    break;
                case ModificationOneofCase.UpdateDatasheet:
                    UpdateDatasheet = other.UpdateDatasheet.Clone();
                    break;
                case ModificationOneofCase.UpdateDescription:
                    UpdateDescription = other.UpdateDescription.Clone();
                    break;
            }
            // UnknownFieldSet.Clone returns null for a null source, so an empty copy stays empty.
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public ModifyCollectionRequest Clone()
        {
            // Clone is the IDeepCloneable member and relies entirely on the copy constructor.
            return new ModifyCollectionRequest(this);
        }

        public TransactionId TransactionId
        {
            get { return transactionId_; }
            // Setting null removes the field from the encoding, since InternalWriteTo skips a null
            // id.
            set { transactionId_ = value; }
        }

        public CollectionId CollectionId
        {
            get { return collectionId_; }
            // Persistance assigns the handler's CollectionId object here without copying, so both
            // share it.
            set { collectionId_ = value; }
        }

        public Types.AddAttributeRequest AddAttribute
        {
            // Reads back as null unless AddAttribute is the active case, even when another
            // modification is stored.
            get { return modificationCase_ == ModificationOneofCase.AddAttribute ? (Types.AddAttributeRequest)modification_ : null; }
            set
            {
                // Assigning a value replaces any other active modification, so setting
                // AddAttribute after DeleteAttribute leaves only AddAttribute. Assigning null
                // clears the modification whatever its case was.
                modification_ = value;
                modificationCase_ = value == null ? ModificationOneofCase.None : ModificationOneofCase.AddAttribute;
            }
        }

        public Types.DeleteAttributeRequest DeleteAttribute
        {
            // Returns null while another case is active, so a null check is enough to test for
            // this case.
            get { return modificationCase_ == ModificationOneofCase.DeleteAttribute ? (Types.DeleteAttributeRequest)modification_ : null; }
            set
            {
                modification_ = value;
                modificationCase_ = value == null ? ModificationOneofCase.None : ModificationOneofCase.DeleteAttribute;
            }
        }

        public Types.UpdateAttributeRequest UpdateAttribute
        {
            // Like the other getters, this casts modification_ only after confirming the case, so
            // the cast cannot fail.
            get { return modificationCase_ == ModificationOneofCase.UpdateAttribute ? (Types.UpdateAttributeRequest)modification_ : null; }
            set
            {
                modification_ = value;
                modificationCase_ = value == null ? ModificationOneofCase.None : ModificationOneofCase.UpdateAttribute;
            }
        }

        public Types.AddDatasheetRequest AddDatasheet
        {
            // Input_Datasheet sets this case, and the new datasheet id travels inside the
            // definition's index property.
            get { return modificationCase_ == ModificationOneofCase.AddDatasheet ? (Types.AddDatasheetRequest)modification_ : null; }
            set
            {
                modification_ = value;
                modificationCase_ = value == null ? ModificationOneofCase.None : ModificationOneofCase.AddDatasheet;
            }
        }

        public Types.DeleteDatasheetRequest DeleteDatasheet
        {
            get { return modificationCase_ == ModificationOneofCase.DeleteDatasheet ? (Types.DeleteDatasheetRequest)modification_ : null; }
            set
            {
                modification_ = value;
                modificationCase_ = value == null ? ModificationOneofCase.None : ModificationOneofCase.DeleteDatasheet;
            }
        }

        public Types.UpdateDatasheetRequest UpdateDatasheet
        {
            // Set by Update_Datasheet.
            get { return modificationCase_ == ModificationOneofCase.UpdateDatasheet ? (Types.UpdateDatasheetRequest)modification_ : null; }
            set
            {
                modification_ = value;
                modificationCase_ = value == null ? ModificationOneofCase.None : ModificationOneofCase.UpdateDatasheet;
            }
        }

        public Types.UpdateInfo UpdateDescription
        {
            // The property is named UpdateDescription but holds an UpdateInfo with a name and a
            // description.
            get { return modificationCase_ == ModificationOneofCase.UpdateDescription ? (Types.UpdateInfo)modification_ : null; }
            set
            {
                modification_ = value;
                // As with every member of the oneof, setting UpdateDescription to null also
                // clears, for example, an UpdateAttribute set earlier.
                modificationCase_ = value == null ? ModificationOneofCase.None : ModificationOneofCase.UpdateDescription;
            }
        }

        /// <summary>
        /// Enum values mirror the field numbers, which lets GetHashCode mix in the case as an int;
        /// None, 0, stands for no field at all.
        /// </summary>
        public enum ModificationOneofCase
        {
            None = 0,
            AddAttribute = 5,
            DeleteAttribute = 6,
            UpdateAttribute = 7,
            AddDatasheet = 8,
            DeleteDatasheet = 9,
            UpdateDatasheet = 10,
            UpdateDescription = 11,
        }

        public ModificationOneofCase ModificationCase
        {
            // Reading ModificationCase tells which of the seven properties holds data; for a
            // request built by Remove_Attribute it is DeleteAttribute.
            get { return modificationCase_; }
        }

        public void ClearModification()
        {
            // Resets both the case and the stored object, so every modification getter then
            // returns null.
            modificationCase_ = ModificationOneofCase.None;
            modification_ = null;
        }

        public override bool Equals(object other)
        {
            // An argument of another type casts to null and compares unequal.
            return Equals(other as ModifyCollectionRequest);
        }

        public bool Equals(ModifyCollectionRequest other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            // Ids compare through their own Equals, so two requests with separately built but
            // equal ids are equal.
            if (!object.Equals(TransactionId, other.TransactionId)) return false;
            if (!object.Equals(CollectionId, other.CollectionId)) return false;
            // Inactive getters return null, so these seven comparisons together compare the one
            // active payload on each side.
            if (!object.Equals(AddAttribute, other.AddAttribute)) return false;
            if (!object.Equals(DeleteAttribute, other.DeleteAttribute)) return false;
            if (!object.Equals(UpdateAttribute, other.UpdateAttribute)) return false;
            if (!object.Equals(AddDatasheet, other.AddDatasheet)) return false;
            if (!object.Equals(DeleteDatasheet, other.DeleteDatasheet)) return false;
            if (!object.Equals(UpdateDatasheet, other.UpdateDatasheet)) return false;
            if (!object.Equals(UpdateDescription, other.UpdateDescription)) return false;
            if (ModificationCase != other.ModificationCase) return false;
            // Unknown fields count too: a request parsed with an extra unknown field is not equal
            // to one without it.
            return object.Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode()
        {
            // Starts at 1 and XORs in the hash of each present part, so equal requests hash
            // equally and the order of parts does not change the result.
            int hash = 1;
            // A null id is skipped instead of hashed.
            if (transactionId_ != null) hash ^= TransactionId.GetHashCode();
            if (collectionId_ != null) hash ^= CollectionId.GetHashCode();
            // Only the active case's payload is hashed. Its getter is non-null, because a non-None
            // case can only be reached by setting a non-null value.
            if (modificationCase_ == ModificationOneofCase.AddAttribute) hash ^= AddAttribute.GetHashCode();
            if (modificationCase_ == ModificationOneofCase.DeleteAttribute) hash ^= DeleteAttribute.GetHashCode();
            if (modificationCase_ == ModificationOneofCase.UpdateAttribute) hash ^= UpdateAttribute.GetHashCode();
            if (modificationCase_ == ModificationOneofCase.AddDatasheet) hash ^= AddDatasheet.GetHashCode();
            if (modificationCase_ == ModificationOneofCase.DeleteDatasheet) hash ^= DeleteDatasheet.GetHashCode();
            if (modificationCase_ == ModificationOneofCase.UpdateDatasheet) hash ^= UpdateDatasheet.GetHashCode();
            if (modificationCase_ == ModificationOneofCase.UpdateDescription) hash ^= UpdateDescription.GetHashCode();
            // The case value itself is mixed in, so case AddAttribute (5) contributes 5 even when
            // payload hashes coincide.
            hash ^= (int)modificationCase_;
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        public override string ToString()
        {
            // Gives the diagnostic JSON text, which DebuggerDisplay also shows.
            return JsonFormatter.ToDiagnosticString(this);
        }

        public void WriteTo(CodedOutputStream output)
        {
            // WriteRawMessage routes back into InternalWriteTo through the IBufferMessage
            // interface.
            output.WriteRawMessage(this);
        }

        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            // Fields go out in field-number order: 1, 2, the active modification and then the
            // unknown fields.
            if (transactionId_ != null)
            {
                // A tag is the field number shifted left three bits plus wire type 2 for
                // length-delimited data: 1 << 3 | 2 = 10.
                output.WriteRawTag(10);
                output.WriteMessage(TransactionId);
            }
            if (collectionId_ != null)
            {
                // Field 2 gives 2 << 3 | 2 = 18.
                output.WriteRawTag(18);
                output.WriteMessage(CollectionId);
            }
            if (modificationCase_ == ModificationOneofCase.AddAttribute)
            {
                // Field 5 gives 5 << 3 | 2 = 42. Only the active modification is written, so at
                // most one of these seven tags appears.
                output.WriteRawTag(42);
                output.WriteMessage(AddAttribute);
            }
            if (modificationCase_ == ModificationOneofCase.DeleteAttribute)
            {
                // Field 6 gives 6 << 3 | 2 = 50.
                output.WriteRawTag(50);
                output.WriteMessage(DeleteAttribute);
            }
            if (modificationCase_ == ModificationOneofCase.UpdateAttribute)
            {
                // Field 7 gives 7 << 3 | 2 = 58.
                output.WriteRawTag(58);
                output.WriteMessage(UpdateAttribute);
            }
            if (modificationCase_ == ModificationOneofCase.AddDatasheet)
            {
                // Field 8 gives 66.
                output.WriteRawTag(66);
                output.WriteMessage(AddDatasheet);
            }
            if (modificationCase_ == ModificationOneofCase.DeleteDatasheet)
            {
                // Field 9 gives 74.
                output.WriteRawTag(74);
                output.WriteMessage(DeleteDatasheet);
            }
            if (modificationCase_ == ModificationOneofCase.UpdateDatasheet)
            {
                // Field 10 gives 82.
                output.WriteRawTag(82);
                output.WriteMessage(UpdateDatasheet);
            }
            if (modificationCase_ == ModificationOneofCase.UpdateDescription)
            {
                // Field 11 gives 11 << 3 | 2 = 90, the largest tag here, which is still under 128
                // and so encodes in one byte.
                output.WriteRawTag(90);
                output.WriteMessage(UpdateDescription);
            }
            if (_unknownFields != null)
            {
                // Unknown fields are written last, after all known ones, with their bytes as read.
                _unknownFields.WriteTo(ref output);
            }
        }

        public int CalculateSize()
        {
            // For a request with a 10-byte transaction, no collection id and a 30-byte
            // AddAttribute payload, the size is 1 + 1 + 10 plus 1 + 1 + 30, which is 44 bytes.
            int size = 0;
            // Each present field costs one tag byte, since every tag here is below 128, plus the
            // length-prefixed size of its message.
            if (transactionId_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(TransactionId);
            if (collectionId_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(CollectionId);
            if (modificationCase_ == ModificationOneofCase.AddAttribute) size += 1 + CodedOutputStream.ComputeMessageSize(AddAttribute);
            if (modificationCase_ == ModificationOneofCase.DeleteAttribute) size += 1 + CodedOutputStream.ComputeMessageSize(DeleteAttribute);
            if (modificationCase_ == ModificationOneofCase.UpdateAttribute) size += 1 + CodedOutputStream.ComputeMessageSize(UpdateAttribute);
            if (modificationCase_ == ModificationOneofCase.AddDatasheet) size += 1 + CodedOutputStream.ComputeMessageSize(AddDatasheet);
            if (modificationCase_ == ModificationOneofCase.DeleteDatasheet) size += 1 + CodedOutputStream.ComputeMessageSize(DeleteDatasheet);
            if (modificationCase_ == ModificationOneofCase.UpdateDatasheet) size += 1 + CodedOutputStream.ComputeMessageSize(UpdateDatasheet);
            if (modificationCase_ == ModificationOneofCase.UpdateDescription) size += 1 + CodedOutputStream.ComputeMessageSize(UpdateDescription);
            // Unknown fields add their own recorded size, so the total matches what
            // InternalWriteTo emits.
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        public void MergeFrom(ModifyCollectionRequest other)
        {
            if (other == null)
            {
                return;
            }
            // Only the fields present in the other request are merged; absent ones leave this
            // request's values alone.
            if (other.transactionId_ != null)
            {
                // A missing id is created first, so merging combines the ids field by field
                // instead of sharing the other request's object.
                if (transactionId_ == null)
                {
                    TransactionId = new TransactionId();
                }
                // TransactionId.MergeFrom copies the other's set fields into ours.
                TransactionId.MergeFrom(other.TransactionId);
            }
            if (other.collectionId_ != null)
            {
                if (collectionId_ == null)
                {
                    CollectionId = new CollectionId();
                }
                CollectionId.MergeFrom(other.CollectionId);
            }
            // When the other request's case matches ours, the payloads merge. When it differs, the
            // getter returns null, a new empty payload takes over the oneof and the other's
            // payload is merged into it.
            switch (other.ModificationCase)
            {
                case ModificationOneofCase.AddAttribute:
                    if (AddAttribute == null) AddAttribute = new Types.AddAttributeRequest();
                    AddAttribute.MergeFrom(other.AddAttribute);
                    break;
                case ModificationOneofCase.DeleteAttribute:
                    if (DeleteAttribute == null) DeleteAttribute = new Types.DeleteAttributeRequest();
                    DeleteAttribute.MergeFrom(other.DeleteAttribute);
                    break;
                case ModificationOneofCase.UpdateAttribute:
                    if (UpdateAttribute == null) UpdateAttribute = new Types.UpdateAttributeRequest();
                    UpdateAttribute.MergeFrom(other.UpdateAttribute);
                    break;
                case ModificationOneofCase.AddDatasheet:
                    if (AddDatasheet == null) AddDatasheet = new Types.AddDatasheetRequest();
                    AddDatasheet.MergeFrom(other.AddDatasheet);
                    break;
                case ModificationOneofCase.DeleteDatasheet:
                    if (DeleteDatasheet == null) DeleteDatasheet = new Types.DeleteDatasheetRequest();
                    DeleteDatasheet.MergeFrom(other.DeleteDatasheet);
                    break;
                case ModificationOneofCase.UpdateDatasheet:
                    if (UpdateDatasheet == null) UpdateDatasheet = new Types.UpdateDatasheetRequest();
                    UpdateDatasheet.MergeFrom(other.UpdateDatasheet);
                    break;
                case ModificationOneofCase.UpdateDescription:
                    if (UpdateDescription == null) UpdateDescription = new Types.UpdateInfo();
                    UpdateDescription.MergeFrom(other.UpdateDescription);
                    break;
            }
            // Unknown fields from both sides are combined.
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input)
        {
            // ReadRawMessage calls back into InternalMergeFrom through IBufferMessage.
            input.ReadRawMessage(this);
        }

        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks the end of an enclosing group, so parsing of this message
                // stops there.
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        // Unrecognized tags, for example field 3 with tag 3 << 3 | 2 = 26, are
                        // kept as unknown fields instead of being dropped.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        // Repeated occurrences of field 1 merge into the same TransactionId
                        // instead of replacing it.
                        if (transactionId_ == null) TransactionId = new TransactionId();
                        // ReadMessage reads the length prefix and parses exactly that many bytes
                        // into the existing TransactionId.
                        input.ReadMessage(TransactionId);
                        break;
                    case 18:
                        if (collectionId_ == null) CollectionId = new CollectionId();
                        // Field 2 is read the same way into CollectionId.
                        input.ReadMessage(CollectionId);
                        break;
                    case 42:
                        {
                            Types.AddAttributeRequest sub = new Types.AddAttributeRequest();
                            // If AddAttribute is already active, its current contents are merged
                            // into the new payload before the read, so a repeated field 5 merges;
                            // any other active case is simply replaced.
                            if (modificationCase_ == ModificationOneofCase.AddAttribute) sub.MergeFrom(AddAttribute);
                            input.ReadMessage(sub);
                            // Assigning through the property also sets modificationCase_ to
                            // AddAttribute.
                            AddAttribute = sub;
                            break;
                        }
                    case 50:
                        {
                            Types.DeleteAttributeRequest sub = new Types.DeleteAttributeRequest();
                            // A DeleteAttribute after a DeleteAttribute merges with it; a
                            // DeleteAttribute after an AddAttribute discards the AddAttribute.
                            if (modificationCase_ == ModificationOneofCase.DeleteAttribute) sub.MergeFrom(DeleteAttribute);
                            input.ReadMessage(sub);
                            DeleteAttribute = sub;
                            break;
                        }
                    case 58:
                        {
                            Types.UpdateAttributeRequest sub = new Types.UpdateAttributeRequest();
                            if (modificationCase_ == ModificationOneofCase.UpdateAttribute) sub.MergeFrom(UpdateAttribute);
                            input.ReadMessage(sub);
                            UpdateAttribute = sub;
                            break;
                        }
                    case 66:
                        {
                            Types.AddDatasheetRequest sub = new Types.AddDatasheetRequest();
                            // With AddDatasheet already active, the stored definition is copied
                            // into the new payload before reading.
                            if (modificationCase_ == ModificationOneofCase.AddDatasheet) sub.MergeFrom(AddDatasheet);
                            input.ReadMessage(sub);
                            AddDatasheet = sub;
                            break;
                        }
                    case 74:
                        {
                            Types.DeleteDatasheetRequest sub = new Types.DeleteDatasheetRequest();
                            if (modificationCase_ == ModificationOneofCase.DeleteDatasheet) sub.MergeFrom(DeleteDatasheet);
                            input.ReadMessage(sub);
                            DeleteDatasheet = sub;
                            break;
                        }
                    case 82:
                        {
                            Types.UpdateDatasheetRequest sub = new Types.UpdateDatasheetRequest();
                            if (modificationCase_ == ModificationOneofCase.UpdateDatasheet) sub.MergeFrom(UpdateDatasheet);
                            input.ReadMessage(sub);
                            UpdateDatasheet = sub;
                            break;
                        }
                    case 90:
                        {
                            Types.UpdateInfo sub = new Types.UpdateInfo();
                            // UpdateInfo merges only non-empty strings from the stored payload,
                            // and the read then overwrites any string fields present in the input.
                            if (modificationCase_ == ModificationOneofCase.UpdateDescription) sub.MergeFrom(UpdateDescription);
                            input.ReadMessage(sub);
                            // The last oneof tag read wins: input holding tag 42 and then tag 90
                            // ends with only UpdateDescription set.
                            UpdateDescription = sub;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Nested message types of the modification request
        /// </summary>
        public static class Types
        {
            /// <summary>
            /// Payload of field 5: the attribute being added and the list id it is stored under, as
            /// optional message fields 1 and 2.
            /// </summary>
            [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
            public sealed class AddAttributeRequest : IMessage<AddAttributeRequest>, IMessage, System.IEquatable<AddAttributeRequest>, IDeepCloneable<AddAttributeRequest>, IBufferMessage
            {
                /// <summary>
                /// Each nested type keeps its own shared parser, created once when the type
                /// initializes.
                /// </summary>
                private static readonly MessageParser<AddAttributeRequest> _parser = new MessageParser<AddAttributeRequest>(() => new AddAttributeRequest());
                private UnknownFieldSet _unknownFields;

                /// <summary>
                /// Field numbers restart at 1 here because they are scoped to this message, not to
                /// the outer request.
                /// </summary>
                public const int AttributeFieldNumber = 1;
                private Attribute attribute_;
                public const int AttributeListIdFieldNumber = 2;
                private AttributeListId attributeListId_;

                /// <summary>
                /// Parser.ParseFrom on this type reads an AddAttribute payload on its own, outside
                /// a request.
                /// </summary>
                public static MessageParser<AddAttributeRequest> Parser { get { return _parser; } }

                /// <summary>
                /// Taken as nested type 0 of the outer descriptor, so this position must match the
                /// declaration order of the nested messages.
                /// </summary>
                public static MessageDescriptor Descriptor { get { return ModifyCollectionRequest.Descriptor.NestedTypes[0]; } }

                MessageDescriptor IMessage.Descriptor { get { return Descriptor; } }

                /// <summary>
                /// A new payload has both members null and encodes to nothing.
                /// </summary>
                public AddAttributeRequest()
                {
                }

                public AddAttributeRequest(AddAttributeRequest other) : this()
                {
                    // Both members are deep-cloned, so a cloned request can be edited without
                    // touching the original Attribute.
                    attribute_ = other.attribute_ != null ? other.attribute_.Clone() : null;
                    attributeListId_ = other.attributeListId_ != null ? other.attributeListId_.Clone() : null;
                    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
                }

                public AddAttributeRequest Clone()
                {
                    return new AddAttributeRequest(this);
                }

                public Attribute Attribute
                {
                    get { return attribute_; }
                    // There is no null check: assigning null just leaves out field 1 when writing.
                    set { attribute_ = value; }
                }

                public AttributeListId AttributeListId
                {
                    get { return attributeListId_; }
                    // Input_Attribute sets this to a new AttributeListId that holds the collection
                    // id and the next list id.
                    set { attributeListId_ = value; }
                }

                public override bool Equals(object other)
                {
                    // The cast gives null for any other type, which compares unequal.
                    return Equals(other as AddAttributeRequest);
                }

                public bool Equals(AddAttributeRequest other)
                {
                    if (ReferenceEquals(other, null)) return false;
                    if (ReferenceEquals(other, this)) return true;
                    // Attribute equality is by value, through Attribute's own Equals.
                    if (!object.Equals(Attribute, other.Attribute)) return false;
                    if (!object.Equals(AttributeListId, other.AttributeListId)) return false;
                    return object.Equals(_unknownFields, other._unknownFields);
                }

                public override int GetHashCode()
                {
                    int hash = 1;
                    // A missing member contributes nothing, so an empty request with no unknown
                    // fields hashes to 1.
                    if (attribute_ != null) hash ^= Attribute.GetHashCode();
                    if (attributeListId_ != null) hash ^= AttributeListId.GetHashCode();
                    if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
                    return hash;
                }

                public override string ToString()
                {
                    // Diagnostic JSON text, also used by the debugger display.
                    return JsonFormatter.ToDiagnosticString(this);
                }

                public void WriteTo(CodedOutputStream output)
                {
                    output.WriteRawMessage(this);
                }

                void IBufferMessage.InternalWriteTo(ref WriteContext output)
                {
                    if (attribute_ != null)
                    {
                        // Field 1 is length-delimited: tag 1 << 3 | 2 = 10, followed by the
                        // Attribute's length and bytes.
                        output.WriteRawTag(10);
                        output.WriteMessage(Attribute);
                    }
                    if (attributeListId_ != null)
                    {
                        // Field 2 uses 2 << 3 | 2 = 18.
                        output.WriteRawTag(18);
                        output.WriteMessage(AttributeListId);
                    }
                    if (_unknownFields != null)
                    {
                        _unknownFields.WriteTo(ref output);
                    }
                }

                public int CalculateSize()
                {
                    int size = 0;
                    // An Attribute encoding of 20 bytes costs 1 tag byte, 1 length byte and the 20
                    // bytes, 22 in all.
                    if (attribute_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(Attribute);
                    if (attributeListId_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(AttributeListId);
                    if (_unknownFields != null) size += _unknownFields.CalculateSize();
                    return size;
                }

                public void MergeFrom(AddAttributeRequest other)
                {
                    if (other == null)
                    {
                        return;
                    }
                    if (other.attribute_ != null)
                    {
                        // A missing Attribute is created first, so the other's fields merge into
                        // it instead of being shared.
                        if (attribute_ == null) Attribute = new Attribute();
                        Attribute.MergeFrom(other.Attribute);
                    }
                    if (other.attributeListId_ != null)
                    {
                        if (attributeListId_ == null) AttributeListId = new AttributeListId();
                        AttributeListId.MergeFrom(other.AttributeListId);
                    }
                    // Unknown fields from both sides are combined.
                    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }

                public void MergeFrom(CodedInputStream input)
                {
                    // Routes into InternalMergeFrom.
                    input.ReadRawMessage(this);
                }

                void IBufferMessage.InternalMergeFrom(ref ParseContext input)
                {
                    uint tag;
                    while ((tag = input.ReadTag()) != 0)
                    {
                        // Stops at an end-group tag, wire type 4, as the outer message does.
                        if ((tag & 7) == 4)
                        {
                            return;
                        }
                        switch (tag)
                        {
                            default:
                                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                                break;
                            case 10:
                                // Two occurrences of tag 10 in the input merge into one Attribute,
                                // following the protobuf rule for repeated singular message
                                // fields.
                                if (attribute_ == null) Attribute = new Attribute();
                                input.ReadMessage(Attribute);
                                break;
                            case 18:
                                if (attributeListId_ == null) AttributeListId = new AttributeListId();
                                // Tag 18 reads into the list id the same way.
                                input.ReadMessage(AttributeListId);
                                break;
                        }
                    }
                }
            }

            /// <summary>
            /// Payload of field 6: the full AttributeId of the attribute to delete and an optional
            /// list id; Persistance fills only the AttributeId.
            /// </summary>
            [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
            public sealed class DeleteAttributeRequest : IMessage<DeleteAttributeRequest>, IMessage, System.IEquatable<DeleteAttributeRequest>, IDeepCloneable<DeleteAttributeRequest>, IBufferMessage
            {
                private static readonly MessageParser<DeleteAttributeRequest> _parser = new MessageParser<DeleteAttributeRequest>(() => new DeleteAttributeRequest());
                private UnknownFieldSet _unknownFields;

                public const int AttributeIdFieldNumber = 1;
                /// <summary>
                /// AttributeId is field 1 and AttributeListId field 2. AddAttributeRequest uses the
                /// same numbers for other message types, which is allowed because numbering is per
                /// message.
                /// </summary>
                private AttributeId attributeId_;
                public const int AttributeListIdFieldNumber = 2;
                private AttributeListId attributeListId_;

                public static MessageParser<DeleteAttributeRequest> Parser { get { return _parser; } }

                /// <summary>
                /// Nested type 1 of the outer descriptor.
                /// </summary>
                public static MessageDescriptor Descriptor { get { return ModifyCollectionRequest.Descriptor.NestedTypes[1]; } }

                MessageDescriptor IMessage.Descriptor { get { return Descriptor; } }

                public DeleteAttributeRequest()
                {
                }

                public DeleteAttributeRequest(DeleteAttributeRequest other) : this()
                {
                    // Clones each present id; a null id stays null in the copy.
                    attributeId_ = other.attributeId_ != null ? other.attributeId_.Clone() : null;
                    attributeListId_ = other.attributeListId_ != null ? other.attributeListId_.Clone() : null;
                    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
                }

                public DeleteAttributeRequest Clone()
                {
                    return new DeleteAttributeRequest(this);
                }

                public AttributeId AttributeId
                {
                    get { return attributeId_; }
                    // Persistance.Remove_Attribute assigns the caller's AttributeId object itself
                    // here, not a copy.
                    set { attributeId_ = value; }
                }

                public AttributeListId AttributeListId
                {
                    get { return attributeListId_; }
                    // Remove_Attribute leaves this unset, so it is left out of the logged bytes.
                    set { attributeListId_ = value; }
                }

                public override bool Equals(object other)
                {
                    return Equals(other as DeleteAttributeRequest);
                }

                public bool Equals(DeleteAttributeRequest other)
                {
                    if (ReferenceEquals(other, null)) return false;
                    // Comparing an instance with itself returns true before any member is read.
                    if (ReferenceEquals(other, this)) return true;
                    // Two requests naming the same attribute in equal AttributeId messages are
                    // equal even when they were built separately.
                    if (!object.Equals(AttributeId, other.AttributeId)) return false;
                    if (!object.Equals(AttributeListId, other.AttributeListId)) return false;
                    return object.Equals(_unknownFields, other._unknownFields);
                }

                public override int GetHashCode()
                {
                    int hash = 1;
                    // XOR of the hashes of the present members, starting from 1.
                    if (attributeId_ != null) hash ^= AttributeId.GetHashCode();
                    if (attributeListId_ != null) hash ^= AttributeListId.GetHashCode();
                    if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
                    return hash;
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
                    if (attributeId_ != null)
                    {
                        // Written only when set; an AttributeId that is present but empty still
                        // writes tag 10 and a zero length byte.
                        output.WriteRawTag(10);
                        output.WriteMessage(AttributeId);
                    }
                    if (attributeListId_ != null)
                    {
                        output.WriteRawTag(18);
                        // Tag 18, written only when a list id is set.
                        output.WriteMessage(AttributeListId);
                    }
                    if (_unknownFields != null)
                    {
                        _unknownFields.WriteTo(ref output);
                    }
                }

                public int CalculateSize()
                {
                    int size = 0;
                    // An empty AttributeId still costs 2 bytes: the tag and a length of 0.
                    if (attributeId_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(AttributeId);
                    if (attributeListId_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(AttributeListId);
                    if (_unknownFields != null) size += _unknownFields.CalculateSize();
                    return size;
                }

                public void MergeFrom(DeleteAttributeRequest other)
                {
                    if (other == null)
                    {
                        return;
                    }
                    if (other.attributeId_ != null)
                    {
                        if (attributeId_ == null) AttributeId = new AttributeId();
                        // Merging fills or extends the local AttributeId field by field.
                        AttributeId.MergeFrom(other.AttributeId);
                    }
                    if (other.attributeListId_ != null)
                    {
                        if (attributeListId_ == null) AttributeListId = new AttributeListId();
                        // The same applies to the list id.
                        AttributeListId.MergeFrom(other.AttributeListId);
                    }
                    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }

                public void MergeFrom(CodedInputStream input)
                {
                    input.ReadRawMessage(this);
                }

                void IBufferMessage.InternalMergeFrom(ref ParseContext input)
                {
                    uint tag;
                    while ((tag = input.ReadTag()) != 0)
                    {
                        if ((tag & 7) == 4)
                        {
                            return;
                        }
                        switch (tag)
                        {
                            default:
                                // Any tag other than 10 or 18, such as 26 for field 3, is stored
                                // as unknown.
                                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                                break;
                            case 10:
                                if (attributeId_ == null) AttributeId = new AttributeId();
                                // A repeated tag 10 merges into the one AttributeId.
                                input.ReadMessage(AttributeId);
                                break;
                            case 18:
                                if (attributeListId_ == null) AttributeListId = new AttributeListId();
                                // Tag 18 merges into the list id.
                                input.ReadMessage(AttributeListId);
                                break;
                        }
                    }
                }
            }

            /// <summary>
            /// Payload of field 7: the list id of the entry to replace as field 1 and the
            /// replacement Attribute as field 2, the reverse of AddAttributeRequest's numbering.
            /// </summary>
            [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
            public sealed class UpdateAttributeRequest : IMessage<UpdateAttributeRequest>, IMessage, System.IEquatable<UpdateAttributeRequest>, IDeepCloneable<UpdateAttributeRequest>, IBufferMessage
            {
                private static readonly MessageParser<UpdateAttributeRequest> _parser = new MessageParser<UpdateAttributeRequest>(() => new UpdateAttributeRequest());
                private UnknownFieldSet _unknownFields;

                public const int AttributeListIdFieldNumber = 1;
                private AttributeListId attributeListId_;
                public const int NewAttributeFieldNumber = 2;
                /// <summary>
                /// Persistance.Update_Attribute sets this to the decoded replacement sent by the
                /// client.
                /// </summary>
                private Attribute newAttribute_;

                public static MessageParser<UpdateAttributeRequest> Parser { get { return _parser; } }

                /// <summary>
                /// Nested type 2 of the outer descriptor.
                /// </summary>
                public static MessageDescriptor Descriptor { get { return ModifyCollectionRequest.Descriptor.NestedTypes[2]; } }

                MessageDescriptor IMessage.Descriptor { get { return Descriptor; } }

                public UpdateAttributeRequest()
                {
                }

                public UpdateAttributeRequest(UpdateAttributeRequest other) : this()
                {
                    attributeListId_ = other.attributeListId_ != null ? other.attributeListId_.Clone() : null;
                    // Deep copies, so a cloned request shares no message objects with its source.
                    newAttribute_ = other.newAttribute_ != null ? other.newAttribute_.Clone() : null;
                    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
                }

                public UpdateAttributeRequest Clone()
                {
                    return new UpdateAttributeRequest(this);
                }

                public AttributeListId AttributeListId
                {
                    get { return attributeListId_; }
                    // Update_Attribute builds a fresh AttributeListId here from the list and
                    // collection parts of the attribute id.
                    set { attributeListId_ = value; }
                }

                public Attribute NewAttribute
                {
                    get { return newAttribute_; }
                    set { newAttribute_ = value; }
                }

                public override bool Equals(object other)
                {
                    return Equals(other as UpdateAttributeRequest);
                }

                public bool Equals(UpdateAttributeRequest other)
                {
                    if (ReferenceEquals(other, null)) return false;
                    if (ReferenceEquals(other, this)) return true;
                    // The list id is compared first, then the replacement attribute, then the
                    // unknown fields; the first difference ends the comparison.
                    if (!object.Equals(AttributeListId, other.AttributeListId)) return false;
                    if (!object.Equals(NewAttribute, other.NewAttribute)) return false;
                    return object.Equals(_unknownFields, other._unknownFields);
                }

                public override int GetHashCode()
                {
                    int hash = 1;
                    // The two present members are XORed into the starting value of 1.
                    if (attributeListId_ != null) hash ^= AttributeListId.GetHashCode();
                    if (newAttribute_ != null) hash ^= NewAttribute.GetHashCode();
                    if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
                    return hash;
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
                    if (attributeListId_ != null)
                    {
                        // AttributeListId goes out as tag 10 here because it is field 1 in this
                        // message.
                        output.WriteRawTag(10);
                        output.WriteMessage(AttributeListId);
                    }
                    if (newAttribute_ != null)
                    {
                        // NewAttribute, as field 2, uses tag 18.
                        output.WriteRawTag(18);
                        output.WriteMessage(NewAttribute);
                    }
                    if (_unknownFields != null)
                    {
                        _unknownFields.WriteTo(ref output);
                    }
                }

                public int CalculateSize()
                {
                    int size = 0;
                    // With a 5-byte list id and a 130-byte attribute, the size is 1 + 1 + 5 plus 1
                    // + 2 + 130, because a length of 130 needs two varint bytes: 140 in all.
                    if (attributeListId_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(AttributeListId);
                    if (newAttribute_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(NewAttribute);
                    if (_unknownFields != null) size += _unknownFields.CalculateSize();
                    return size;
                }

                public void MergeFrom(UpdateAttributeRequest other)
                {
                    if (other == null)
                    {
                        return;
                    }
                    if (other.attributeListId_ != null)
                    {
                        // A missing list id is created empty before the other's is merged into it.
                        if (attributeListId_ == null) AttributeListId = new AttributeListId();
                        AttributeListId.MergeFrom(other.AttributeListId);
                    }
                    if (other.newAttribute_ != null)
                    {
                        // The same applies to the replacement attribute.
                        if (newAttribute_ == null) NewAttribute = new Attribute();
                        NewAttribute.MergeFrom(other.NewAttribute);
                    }
                    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }

                public void MergeFrom(CodedInputStream input)
                {
                    input.ReadRawMessage(this);
                }

                void IBufferMessage.InternalMergeFrom(ref ParseContext input)
                {
                    uint tag;
                    while ((tag = input.ReadTag()) != 0)
                    {
                        if ((tag & 7) == 4)
                        {
                            return;
                        }
                        switch (tag)
                        {
                            default:
                                // Tags other than 10 and 18 go to the unknown field set.
                                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                                break;
                            case 10:
                                if (attributeListId_ == null) AttributeListId = new AttributeListId();
                                // Tag 10 reads into the list id, creating it if it is missing.
                                input.ReadMessage(AttributeListId);
                                break;
                            case 18:
                                // A repeated tag 18 merges a second Attribute encoding into the
                                // first.
                                if (newAttribute_ == null) NewAttribute = new Attribute();
                                input.ReadMessage(NewAttribute);
                                break;
                        }
                    }
                }
            }

            /// <summary>
            /// Payload of field 8: a single DatasheetDefinition as field 1, whose index property
            /// Persistance.Input_Datasheet has already set to the new datasheet id.
            /// </summary>
            [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
            public sealed class AddDatasheetRequest : IMessage<AddDatasheetRequest>, IMessage, System.IEquatable<AddDatasheetRequest>, IDeepCloneable<AddDatasheetRequest>, IBufferMessage
            {
                private static readonly MessageParser<AddDatasheetRequest> _parser = new MessageParser<AddDatasheetRequest>(() => new AddDatasheetRequest());
                private UnknownFieldSet _unknownFields;

                public const int DataSheetDefinitionFieldNumber = 1;
                private DatasheetDefinition dataSheetDefinition_;

                public static MessageParser<AddDatasheetRequest> Parser { get { return _parser; } }

                /// <summary>
                /// Nested type 3 of the outer descriptor.
                /// </summary>
                public static MessageDescriptor Descriptor { get { return ModifyCollectionRequest.Descriptor.NestedTypes[3]; } }

                MessageDescriptor IMessage.Descriptor { get { return Descriptor; } }

                public AddDatasheetRequest()
                {
                }

                public AddDatasheetRequest(AddDatasheetRequest other) : this()
                {
                    // The copy clones the definition, including its properties map.
                    dataSheetDefinition_ = other.dataSheetDefinition_ != null ? other.dataSheetDefinition_.Clone() : null;
                    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
                }

                public AddDatasheetRequest Clone()
                {
                    return new AddDatasheetRequest(this);
                }

                public DatasheetDefinition DataSheetDefinition
                {
                    get { return dataSheetDefinition_; }
                    // Input_Datasheet stores the caller's definition object here, the same object
                    // that Create_Datasheet reads the Datasheet from.
                    set { dataSheetDefinition_ = value; }
                }

                public override bool Equals(object other)
                {
                    return Equals(other as AddDatasheetRequest);
                }

                public bool Equals(AddDatasheetRequest other)
                {
                    if (ReferenceEquals(other, null)) return false;
                    if (ReferenceEquals(other, this)) return true;
                    // Equality depends only on the definition and the unknown fields.
                    if (!object.Equals(DataSheetDefinition, other.DataSheetDefinition)) return false;
                    return object.Equals(_unknownFields, other._unknownFields);
                }

                public override int GetHashCode()
                {
                    int hash = 1;
                    if (dataSheetDefinition_ != null) hash ^= DataSheetDefinition.GetHashCode();
                    if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
                    return hash;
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
                    if (dataSheetDefinition_ != null)
                    {
                        // Tag 10 is followed by the definition's length and bytes. Nothing is
                        // written for a null definition, so an empty request encodes to zero
                        // bytes.
                        output.WriteRawTag(10);
                        output.WriteMessage(DataSheetDefinition);
                    }
                    if (_unknownFields != null)
                    {
                        _unknownFields.WriteTo(ref output);
                    }
                }

                public int CalculateSize()
                {
                    int size = 0;
                    // A definition of 300 bytes costs 1 + 2 + 300 = 303, because 300 needs a
                    // two-byte length.
                    if (dataSheetDefinition_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(DataSheetDefinition);
                    if (_unknownFields != null) size += _unknownFields.CalculateSize();
                    return size;
                }

                public void MergeFrom(AddDatasheetRequest other)
                {
                    if (other == null)
                    {
                        return;
                    }
                    if (other.dataSheetDefinition_ != null)
                    {
                        // A missing definition is created before merging, so the other's fields
                        // are copied in, not shared.
                        if (dataSheetDefinition_ == null) DataSheetDefinition = new DatasheetDefinition();
                        DataSheetDefinition.MergeFrom(other.DataSheetDefinition);
                    }
                    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }

                public void MergeFrom(CodedInputStream input)
                {
                    input.ReadRawMessage(this);
                }

                void IBufferMessage.InternalMergeFrom(ref ParseContext input)
                {
                    uint tag;
                    while ((tag = input.ReadTag()) != 0)
                    {
                        if ((tag & 7) == 4)
                        {
                            // End-group wire type 4 stops the reading.
                            return;
                        }
                        // With a single known field, an if replaces the switch: any tag except 10
                        // is kept as unknown.
                        if (tag != 10)
                        {
                            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        }
                        else
                        {
                            // A repeated tag 10 merges into the same definition object.
                            if (dataSheetDefinition_ == null) DataSheetDefinition = new DatasheetDefinition();
                            input.ReadMessage(DataSheetDefinition);
                        }
                    }
                }
            }

            /// <summary>
            /// Payload of field 9: the DatasheetId (collection and datasheet id) of the datasheet
            /// to delete.
            /// </summary>
            [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
            public sealed class DeleteDatasheetRequest : IMessage<DeleteDatasheetRequest>, IMessage, System.IEquatable<DeleteDatasheetRequest>, IDeepCloneable<DeleteDatasheetRequest>, IBufferMessage
            {
                private static readonly MessageParser<DeleteDatasheetRequest> _parser = new MessageParser<DeleteDatasheetRequest>(() => new DeleteDatasheetRequest());
                private UnknownFieldSet _unknownFields;

                public const int DatasheetIdFieldNumber = 1;
                /// <summary>
                /// Field 1, the only field of this message.
                /// </summary>
                private DatasheetId datasheetId_;

                public static MessageParser<DeleteDatasheetRequest> Parser { get { return _parser; } }

                /// <summary>
                /// Nested type 4 of the outer descriptor.
                /// </summary>
                public static MessageDescriptor Descriptor { get { return ModifyCollectionRequest.Descriptor.NestedTypes[4]; } }

                MessageDescriptor IMessage.Descriptor { get { return Descriptor; } }

                public DeleteDatasheetRequest()
                {
                }

                public DeleteDatasheetRequest(DeleteDatasheetRequest other) : this()
                {
                    // A null id stays null in the clone; a present one is deep-cloned.
                    datasheetId_ = other.datasheetId_ != null ? other.datasheetId_.Clone() : null;
                    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
                }

                public DeleteDatasheetRequest Clone()
                {
                    return new DeleteDatasheetRequest(this);
                }

                public DatasheetId DatasheetId
                {
                    get { return datasheetId_; }
                    // Remove_DataSheet assigns the handler's DatasheetId object here directly.
                    set { datasheetId_ = value; }
                }

                public override bool Equals(object other)
                {
                    return Equals(other as DeleteDatasheetRequest);
                }

                public bool Equals(DeleteDatasheetRequest other)
                {
                    if (ReferenceEquals(other, null)) return false;
                    if (ReferenceEquals(other, this)) return true;
                    // Two requests for datasheet 5 of equal collections compare equal.
                    if (!object.Equals(DatasheetId, other.DatasheetId)) return false;
                    return object.Equals(_unknownFields, other._unknownFields);
                }

                public override int GetHashCode()
                {
                    int hash = 1;
                    if (datasheetId_ != null) hash ^= DatasheetId.GetHashCode();
                    if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
                    // An empty request hashes to 1.
                    return hash;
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
                    if (datasheetId_ != null)
                    {
                        // Written as tag 10; a request without an id writes only its unknown
                        // fields, if it has any.
                        output.WriteRawTag(10);
                        output.WriteMessage(DatasheetId);
                    }
                    if (_unknownFields != null)
                    {
                        _unknownFields.WriteTo(ref output);
                    }
                }

                public int CalculateSize()
                {
                    int size = 0;
                    // An id whose encoding is 12 bytes gives 1 + 1 + 12 = 14.
                    if (datasheetId_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(DatasheetId);
                    if (_unknownFields != null) size += _unknownFields.CalculateSize();
                    return size;
                }

                public void MergeFrom(DeleteDatasheetRequest other)
                {
                    if (other == null)
                    {
                        return;
                    }
                    if (other.datasheetId_ != null)
                    {
                        // Creating the id before MergeFrom keeps this request from sharing the
                        // other's DatasheetId.
                        if (datasheetId_ == null) DatasheetId = new DatasheetId();
                        DatasheetId.MergeFrom(other.DatasheetId);
                    }
                    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }

                public void MergeFrom(CodedInputStream input)
                {
                    input.ReadRawMessage(this);
                }

                void IBufferMessage.InternalMergeFrom(ref ParseContext input)
                {
                    uint tag;
                    while ((tag = input.ReadTag()) != 0)
                    {
                        if ((tag & 7) == 4)
                        {
                            return;
                        }
                        // Every tag other than 10 is kept as unknown, including a tag 18, which
                        // this message does not define.
                        if (tag != 10)
                        {
                            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        }
                        else
                        {
                            if (datasheetId_ == null) DatasheetId = new DatasheetId();
                            // A repeated tag 10 merges its fields into the same DatasheetId.
                            input.ReadMessage(DatasheetId);
                        }
                    }
                }
            }

            /// <summary>
            /// Payload of field 10: the replacement DatasheetDefinition, whose index property
            /// carries the datasheet id because this message has no separate id field.
            /// </summary>
            [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
            public sealed class UpdateDatasheetRequest : IMessage<UpdateDatasheetRequest>, IMessage, System.IEquatable<UpdateDatasheetRequest>, IDeepCloneable<UpdateDatasheetRequest>, IBufferMessage
            {
                private static readonly MessageParser<UpdateDatasheetRequest> _parser = new MessageParser<UpdateDatasheetRequest>(() => new UpdateDatasheetRequest());
                private UnknownFieldSet _unknownFields;

                public const int DataSheetDefinitionFieldNumber = 1;
                /// <summary>
                /// This is field 1 again, scoped to this message, so it shares tag 10 with
                /// AddDatasheetRequest without conflict.
                /// </summary>
                private DatasheetDefinition dataSheetDefinition_;

                public static MessageParser<UpdateDatasheetRequest> Parser { get { return _parser; } }

                /// <summary>
                /// Nested type 5 of the outer descriptor.
                /// </summary>
                public static MessageDescriptor Descriptor { get { return ModifyCollectionRequest.Descriptor.NestedTypes[5]; } }

                MessageDescriptor IMessage.Descriptor { get { return Descriptor; } }

                public UpdateDatasheetRequest()
                {
                }

                public UpdateDatasheetRequest(UpdateDatasheetRequest other) : this()
                {
                    dataSheetDefinition_ = other.dataSheetDefinition_ != null ? other.dataSheetDefinition_.Clone() : null;
                    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
                }

                public UpdateDatasheetRequest Clone()
                {
                    return new UpdateDatasheetRequest(this);
                }

                public DatasheetDefinition DataSheetDefinition
                {
                    get { return dataSheetDefinition_; }
                    // Update_Datasheet assigns its definition here, and the collection map then
                    // holds that definition's Datasheet member.
                    set { dataSheetDefinition_ = value; }
                }

                public override bool Equals(object other)
                {
                    return Equals(other as UpdateDatasheetRequest);
                }

                public bool Equals(UpdateDatasheetRequest other)
                {
                    if (ReferenceEquals(other, null)) return false;
                    if (ReferenceEquals(other, this)) return true;
                    // Only the definition and the unknown fields are compared.
                    if (!object.Equals(DataSheetDefinition, other.DataSheetDefinition)) return false;
                    return object.Equals(_unknownFields, other._unknownFields);
                }

                public override int GetHashCode()
                {
                    int hash = 1;
                    // The hash combines only the definition's hash and the unknown fields.
                    if (dataSheetDefinition_ != null) hash ^= DataSheetDefinition.GetHashCode();
                    if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
                    return hash;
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
                    if (dataSheetDefinition_ != null)
                    {
                        // Tag 10 and the definition follow; a null definition writes nothing for
                        // field 1.
                        output.WriteRawTag(10);
                        output.WriteMessage(DataSheetDefinition);
                    }
                    if (_unknownFields != null)
                    {
                        _unknownFields.WriteTo(ref output);
                    }
                }

                public int CalculateSize()
                {
                    int size = 0;
                    // The size is 0 for an empty request without unknown fields.
                    if (dataSheetDefinition_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(DataSheetDefinition);
                    if (_unknownFields != null) size += _unknownFields.CalculateSize();
                    return size;
                }

                public void MergeFrom(UpdateDatasheetRequest other)
                {
                    if (other == null)
                    {
                        return;
                    }
                    if (other.dataSheetDefinition_ != null)
                    {
                        // A missing definition is created so that merges copy fields instead of
                        // sharing objects.
                        if (dataSheetDefinition_ == null) DataSheetDefinition = new DatasheetDefinition();
                        DataSheetDefinition.MergeFrom(other.DataSheetDefinition);
                    }
                    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }

                public void MergeFrom(CodedInputStream input)
                {
                    input.ReadRawMessage(this);
                }

                void IBufferMessage.InternalMergeFrom(ref ParseContext input)
                {
                    uint tag;
                    while ((tag = input.ReadTag()) != 0)
                    {
                        if ((tag & 7) == 4)
                        {
                            return;
                        }
                        // Only tag 10 is known; all other tags are kept as unknown fields.
                        if (tag != 10)
                        {
                            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        }
                        else
                        {
                            if (dataSheetDefinition_ == null) DataSheetDefinition = new DatasheetDefinition();
                            // A repeated tag 10 merges into one definition.
                            input.ReadMessage(DataSheetDefinition);
                        }
                    }
                }
            }

            /// <summary>
            /// Payload of field 11: the collection's new name and description as proto3 string
            /// fields, empty by default and never null.
            /// </summary>
            [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
            public sealed class UpdateInfo : IMessage<UpdateInfo>, IMessage, System.IEquatable<UpdateInfo>, IDeepCloneable<UpdateInfo>, IBufferMessage
            {
                private static readonly MessageParser<UpdateInfo> _parser = new MessageParser<UpdateInfo>(() => new UpdateInfo());
                private UnknownFieldSet _unknownFields;

                public const int NameFieldNumber = 1;
                /// <summary>
                /// Initialized to empty so reads never see null; the setter keeps it that way.
                /// </summary>
                private string name_ = "";
                public const int DescriptionFieldNumber = 2;
                private string description_ = "";

                public static MessageParser<UpdateInfo> Parser { get { return _parser; } }

                public static MessageDescriptor Descriptor { get { return ModifyCollectionRequest.Descriptor.NestedTypes[6]; } }

                MessageDescriptor IMessage.Descriptor { get { return Descriptor; } }

                public UpdateInfo()
                {
                }

                public UpdateInfo(UpdateInfo other) : this()
                {
                    // Strings are immutable, so the copy can share them without cloning.
                    name_ = other.name_;
                    description_ = other.description_;
                    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
                }

                public UpdateInfo Clone()
                {
                    return new UpdateInfo(this);
                }

                public string Name
                {
                    get { return name_; }
                    // ProtoPreconditions.CheckNotNull throws ArgumentNullException for null, so a
                    // null name passed by Update_Description ends in that exception.
                    set { name_ = ProtoPreconditions.CheckNotNull(value, "value"); }
                }

                public string Description
                {
                    get { return description_; }
                    // The same null rule applies to the description.
                    set { description_ = ProtoPreconditions.CheckNotNull(value, "value"); }
                }

                public override bool Equals(object other)
                {
                    return Equals(other as UpdateInfo);
                }

                public bool Equals(UpdateInfo other)
                {
                    if (ReferenceEquals(other, null)) return false;
                    if (ReferenceEquals(other, this)) return true;
                    // Strings compare ordinally by value.
                    if (Name != other.Name) return false;
                    if (Description != other.Description) return false;
                    return object.Equals(_unknownFields, other._unknownFields);
                }

                public override int GetHashCode()
                {
                    int hash = 1;
                    // An empty name adds nothing, so an UpdateInfo with both strings empty and no
                    // unknown fields hashes to 1.
                    if (Name.Length != 0) hash ^= Name.GetHashCode();
                    if (Description.Length != 0) hash ^= Description.GetHashCode();
                    if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
                    return hash;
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
                    // Proto3 leaves out empty strings: a name of "" writes nothing, while "North"
                    // writes tag 10, a length of 5 and the five UTF-8 bytes.
                    if (Name.Length != 0)
                    {
                        output.WriteRawTag(10);
                        output.WriteString(Name);
                    }
                    if (Description.Length != 0)
                    {
                        // The description is field 2, tag 18.
                        output.WriteRawTag(18);
                        output.WriteString(Description);
                    }
                    if (_unknownFields != null)
                    {
                        _unknownFields.WriteTo(ref output);
                    }
                }

                public int CalculateSize()
                {
                    int size = 0;
                    // For the name "North" the size is 1 + 1 + 5 = 7; multi-byte characters count
                    // by their UTF-8 bytes.
                    if (Name.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Name);
                    if (Description.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Description);
                    if (_unknownFields != null) size += _unknownFields.CalculateSize();
                    return size;
                }

                public void MergeFrom(UpdateInfo other)
                {
                    if (other == null)
                    {
                        return;
                    }
                    // Empty strings in the other message do not overwrite, so merging cannot clear
                    // a name back to empty.
                    if (other.Name.Length != 0)
                    {
                        Name = other.Name;
                    }
                    if (other.Description.Length != 0)
                    {
                        // A non-empty description likewise replaces ours.
                        Description = other.Description;
                    }
                    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
                }

                public void MergeFrom(CodedInputStream input)
                {
                    input.ReadRawMessage(this);
                }

                void IBufferMessage.InternalMergeFrom(ref ParseContext input)
                {
                    uint tag;
                    while ((tag = input.ReadTag()) != 0)
                    {
                        if ((tag & 7) == 4)
                        {
                            return;
                        }
                        switch (tag)
                        {
                            default:
                                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                                break;
                            case 10:
                                // A repeated tag 10 replaces the name; strings do not merge the
                                // way message fields do.
                                Name = input.ReadString();
                                break;
                            case 18:
                                // A repeated tag 18 replaces the description in the same way.
                                Description = input.ReadString();
                                break;
                        }
                    }
                }
            }
        }
    }
}
