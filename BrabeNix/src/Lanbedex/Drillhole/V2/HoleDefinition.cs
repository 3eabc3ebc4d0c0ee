using System.CodeDom.Compiler;
using System.Diagnostics;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Lanbedex.Drillhole.V2
{
  [DebuggerDisplay("{ToString(),nq}")]
  public sealed class HoleDefinition : pb::IMessage<HoleDefinition>, pb::IBufferMessage
  {
    private static readonly pb::MessageParser<HoleDefinition> _parser = new pb::MessageParser<HoleDefinition>(() => new HoleDefinition());
    private pb::UnknownFieldSet _unknownFields;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pb::MessageParser<HoleDefinition> Parser { get { return _parser; } }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor
    {
      get { return DrillholeStructureReflection.Descriptor.MessageTypes[1]; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor
    {
      get { return Descriptor; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public HoleDefinition()
    {
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public HoleDefinition(HoleDefinition other) : this()
    {
      holeIdDefinition_ = other.holeIdDefinition_ != null ? other.holeIdDefinition_.Clone() : null;
      name_ = other.name_;
      switch (other.TypeCase)
      {
        case TypeOneofCase.Collar:
          Collar = other.Collar.Clone();
          break;
        case TypeOneofCase.Trench:
          Trench = other.Trench.Clone();
          break;
      }

      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public HoleDefinition Clone()
    {
      return new HoleDefinition(this);
    }

    public const int CollarFieldNumber = 1;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public HoleDefinition.Types.Collar Collar
    {
      get { return typeCase_ == TypeOneofCase.Collar ? (HoleDefinition.Types.Collar) type_ : null; }
      set
      {
        type_ = value;
        typeCase_ = value == null ? TypeOneofCase.None : TypeOneofCase.Collar;
      }
    }

    public const int TrenchFieldNumber = 2;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public HoleDefinition.Types.Trench Trench
    {
      get { return typeCase_ == TypeOneofCase.Trench ? (HoleDefinition.Types.Trench) type_ : null; }
      set
      {
        type_ = value;
        typeCase_ = value == null ? TypeOneofCase.None : TypeOneofCase.Trench;
      }
    }

    public const int HoleIdDefinitionFieldNumber = 10;
    private HoleDefinition.Types.HoleIdDefinition holeIdDefinition_;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public HoleDefinition.Types.HoleIdDefinition HoleIdDefinition
    {
      get { return holeIdDefinition_; }
      set { holeIdDefinition_ = value; }
    }

    public const int NameFieldNumber = 11;
    private string name_ = "";

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public string Name
    {
      get { return name_; }
      set { name_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
    }

    private object type_;

    public enum TypeOneofCase
    {
      None = 0,
      Collar = 1,
      Trench = 2,
    }

    private TypeOneofCase typeCase_ = TypeOneofCase.None;

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public TypeOneofCase TypeCase
    {
      get { return typeCase_; }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void ClearType()
    {
      typeCase_ = TypeOneofCase.None;
      type_ = null;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
      return Equals(other as HoleDefinition);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public bool Equals(HoleDefinition other)
    {
      if (ReferenceEquals(other, null))
      {
        return false;
      }
      if (ReferenceEquals(other, this))
      {
        return true;
      }
      if (!object.Equals(Collar, other.Collar)) return false;
      if (!object.Equals(Trench, other.Trench)) return false;
      if (!object.Equals(HoleIdDefinition, other.HoleIdDefinition)) return false;
      if (Name != other.Name) return false;
      if (TypeCase != other.TypeCase) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
      int hash = 1;
      if (typeCase_ == TypeOneofCase.Collar) hash ^= Collar.GetHashCode();
      if (typeCase_ == TypeOneofCase.Trench) hash ^= Trench.GetHashCode();
      if (holeIdDefinition_ != null) hash ^= HoleIdDefinition.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      hash ^= (int) typeCase_;
      if (_unknownFields != null)
      {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public override string ToString()
    {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output)
    {
      output.WriteRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
    {
      if (typeCase_ == TypeOneofCase.Collar)
      {
        output.WriteRawTag(10);
        output.WriteMessage(Collar);
      }
      if (typeCase_ == TypeOneofCase.Trench)
      {
        output.WriteRawTag(18);
        output.WriteMessage(Trench);
      }
      if (holeIdDefinition_ != null)
      {
        output.WriteRawTag(82);
        output.WriteMessage(HoleIdDefinition);
      }
      if (Name.Length != 0)
      {
        output.WriteRawTag(90);
        output.WriteString(Name);
      }
      if (_unknownFields != null)
      {
        _unknownFields.WriteTo(ref output);
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public int CalculateSize()
    {
      int size = 0;
      if (typeCase_ == TypeOneofCase.Collar)
      {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Collar);
      }
      if (typeCase_ == TypeOneofCase.Trench)
      {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Trench);
      }
      if (holeIdDefinition_ != null)
      {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HoleIdDefinition);
      }
      if (Name.Length != 0)
      {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (_unknownFields != null)
      {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(HoleDefinition other)
    {
      if (other == null)
      {
        return;
      }
      if (other.holeIdDefinition_ != null)
      {
        if (holeIdDefinition_ == null)
        {
          HoleIdDefinition = new HoleDefinition.Types.HoleIdDefinition();
        }
        HoleIdDefinition.MergeFrom(other.HoleIdDefinition);
      }
      if (other.Name.Length != 0)
      {
        Name = other.Name;
      }
      switch (other.TypeCase)
      {
        case TypeOneofCase.Collar:
          if (Collar == null)
          {
            Collar = new HoleDefinition.Types.Collar();
          }
          Collar.MergeFrom(other.Collar);
          break;
        case TypeOneofCase.Trench:
          if (Trench == null)
          {
            Trench = new HoleDefinition.Types.Trench();
          }
          Trench.MergeFrom(other.Trench);
          break;
      }

      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input)
    {
      input.ReadRawMessage(this);
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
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
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10:
          {
            HoleDefinition.Types.Collar subBuilder = new HoleDefinition.Types.Collar();
            if (typeCase_ == TypeOneofCase.Collar)
            {
              subBuilder.MergeFrom(Collar);
            }
            input.ReadMessage(subBuilder);
            Collar = subBuilder;
            break;
          }
          case 18:
          {
            HoleDefinition.Types.Trench subBuilder = new HoleDefinition.Types.Trench();
            if (typeCase_ == TypeOneofCase.Trench)
            {
              subBuilder.MergeFrom(Trench);
            }
            input.ReadMessage(subBuilder);
            Trench = subBuilder;
            break;
          }
          case 82:
          {
            if (holeIdDefinition_ == null)
            {
              HoleIdDefinition = new HoleDefinition.Types.HoleIdDefinition();
            }
            input.ReadMessage(HoleIdDefinition);
            break;
          }
          case 90:
          {
            Name = input.ReadString();
            break;
          }
        }
      }
    }

    [DebuggerNonUserCode]
    [GeneratedCode("protoc", null)]
    public static class Types
    {
      [DebuggerDisplay("{ToString(),nq}")]
      public sealed class CoordinateSettings : pb::IMessage<CoordinateSettings>, pb::IBufferMessage
      {
        private static readonly pb::MessageParser<CoordinateSettings> _parser = new pb::MessageParser<CoordinateSettings>(() => new CoordinateSettings());
        private pb::UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pb::MessageParser<CoordinateSettings> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
          get { return HoleDefinition.Descriptor.NestedTypes[0]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
          get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public CoordinateSettings()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public CoordinateSettings(CoordinateSettings other) : this()
        {
          crs_ = other.crs_;
          xAttribute_ = other.xAttribute_ != null ? other.xAttribute_.Clone() : null;
          yAttribute_ = other.yAttribute_ != null ? other.yAttribute_.Clone() : null;
          zAttribute_ = other.zAttribute_ != null ? other.zAttribute_.Clone() : null;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public CoordinateSettings Clone()
        {
          return new CoordinateSettings(this);
        }

        public const int CrsFieldNumber = 1;
        private string crs_ = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Crs
        {
          get { return crs_; }
          set { crs_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int XAttributeFieldNumber = 2;
        private AttributeId xAttribute_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public AttributeId XAttribute
        {
          get { return xAttribute_; }
          set { xAttribute_ = value; }
        }

        public const int YAttributeFieldNumber = 3;
        private AttributeId yAttribute_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public AttributeId YAttribute
        {
          get { return yAttribute_; }
          set { yAttribute_ = value; }
        }

        public const int ZAttributeFieldNumber = 4;
        private AttributeId zAttribute_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public AttributeId ZAttribute
        {
          get { return zAttribute_; }
          set { zAttribute_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
          return Equals(other as CoordinateSettings);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(CoordinateSettings other)
        {
          if (ReferenceEquals(other, null))
          {
            return false;
          }
          if (ReferenceEquals(other, this))
          {
            return true;
          }
          if (Crs != other.Crs) return false;
          if (!object.Equals(XAttribute, other.XAttribute)) return false;
          if (!object.Equals(YAttribute, other.YAttribute)) return false;
          if (!object.Equals(ZAttribute, other.ZAttribute)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
          int hash = 1;
          if (Crs.Length != 0) hash ^= Crs.GetHashCode();
          if (xAttribute_ != null) hash ^= XAttribute.GetHashCode();
          if (yAttribute_ != null) hash ^= YAttribute.GetHashCode();
          if (zAttribute_ != null) hash ^= ZAttribute.GetHashCode();
          if (_unknownFields != null)
          {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
          output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
          if (Crs.Length != 0)
          {
            output.WriteRawTag(10);
            output.WriteString(Crs);
          }
          if (xAttribute_ != null)
          {
            output.WriteRawTag(18);
            output.WriteMessage(XAttribute);
          }
          if (yAttribute_ != null)
          {
            output.WriteRawTag(26);
            output.WriteMessage(YAttribute);
          }
          if (zAttribute_ != null)
          {
            output.WriteRawTag(34);
            output.WriteMessage(ZAttribute);
          }
          if (_unknownFields != null)
          {
            _unknownFields.WriteTo(ref output);
          }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
          int size = 0;
          if (Crs.Length != 0)
          {
            size += 1 + pb::CodedOutputStream.ComputeStringSize(Crs);
          }
          if (xAttribute_ != null)
          {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(XAttribute);
          }
          if (yAttribute_ != null)
          {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(YAttribute);
          }
          if (zAttribute_ != null)
          {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(ZAttribute);
          }
          if (_unknownFields != null)
          {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CoordinateSettings other)
        {
          if (other == null)
          {
            return;
          }
          if (other.Crs.Length != 0)
          {
            Crs = other.Crs;
          }
          if (other.xAttribute_ != null)
          {
            if (xAttribute_ == null)
            {
              XAttribute = new AttributeId();
            }
            XAttribute.MergeFrom(other.XAttribute);
          }
          if (other.yAttribute_ != null)
          {
            if (yAttribute_ == null)
            {
              YAttribute = new AttributeId();
            }
            YAttribute.MergeFrom(other.YAttribute);
          }
          if (other.zAttribute_ != null)
          {
            if (zAttribute_ == null)
            {
              ZAttribute = new AttributeId();
            }
            ZAttribute.MergeFrom(other.ZAttribute);
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
          input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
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
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10:
              {
                Crs = input.ReadString();
                break;
              }
              case 18:
              {
                if (xAttribute_ == null)
                {
                  XAttribute = new AttributeId();
                }
                input.ReadMessage(XAttribute);
                break;
              }
              case 26:
              {
                if (yAttribute_ == null)
                {
                  YAttribute = new AttributeId();
                }
                input.ReadMessage(YAttribute);
                break;
              }
              case 34:
              {
                if (zAttribute_ == null)
                {
                  ZAttribute = new AttributeId();
                }
                input.ReadMessage(ZAttribute);
                break;
              }
            }
          }
        }
      }

      [DebuggerDisplay("{ToString(),nq}")]
      public sealed class HoleIdDefinition : pb::IMessage<HoleIdDefinition>, pb::IBufferMessage
      {
        private static readonly pb::MessageParser<HoleIdDefinition> _parser = new pb::MessageParser<HoleIdDefinition>(() => new HoleIdDefinition());
        private pb::UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pb::MessageParser<HoleIdDefinition> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
          get { return HoleDefinition.Descriptor.NestedTypes[1]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
          get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HoleIdDefinition()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HoleIdDefinition(HoleIdDefinition other) : this()
        {
          entries_ = other.entries_.Clone();
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HoleIdDefinition Clone()
        {
          return new HoleIdDefinition(this);
        }

        public const int EntriesFieldNumber = 1;
        private static readonly pb::FieldCodec<HoleIdDefinition.Types.Entry> _repeated_entries_codec
            = pb::FieldCodec.ForMessage(10, HoleIdDefinition.Types.Entry.Parser);
        private readonly pbc::RepeatedField<HoleIdDefinition.Types.Entry> entries_ = new pbc::RepeatedField<HoleIdDefinition.Types.Entry>();

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public pbc::RepeatedField<HoleIdDefinition.Types.Entry> Entries
        {
          get { return entries_; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
          return Equals(other as HoleIdDefinition);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(HoleIdDefinition other)
        {
          if (ReferenceEquals(other, null))
          {
            return false;
          }
          if (ReferenceEquals(other, this))
          {
            return true;
          }
          if (!entries_.Equals(other.entries_)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
          int hash = 1;
          hash ^= entries_.GetHashCode();
          if (_unknownFields != null)
          {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
          output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
          entries_.WriteTo(ref output, _repeated_entries_codec);
          if (_unknownFields != null)
          {
            _unknownFields.WriteTo(ref output);
          }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
          int size = 0;
          size += entries_.CalculateSize(_repeated_entries_codec);
          if (_unknownFields != null)
          {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(HoleIdDefinition other)
        {
          if (other == null)
          {
            return;
          }
          entries_.Add(other.entries_);
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
          input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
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
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10:
              {
                entries_.AddEntriesFrom(ref input, _repeated_entries_codec);
                break;
              }
            }
          }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static class Types
        {
          [DebuggerDisplay("{ToString(),nq}")]
          public sealed class Entry : pb::IMessage<Entry>, pb::IBufferMessage
          {
            private static readonly pb::MessageParser<Entry> _parser = new pb::MessageParser<Entry>(() => new Entry());
            private pb::UnknownFieldSet _unknownFields;

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public static pb::MessageParser<Entry> Parser { get { return _parser; } }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public static pbr::MessageDescriptor Descriptor
            {
              get { return HoleDefinition.Types.HoleIdDefinition.Descriptor.NestedTypes[0]; }
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            pbr::MessageDescriptor pb::IMessage.Descriptor
            {
              get { return Descriptor; }
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public Entry()
            {
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public Entry(Entry other) : this()
            {
              idComponentName_ = other.idComponentName_;
              _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public Entry Clone()
            {
              return new Entry(this);
            }

            public const int IdComponentNameFieldNumber = 1;
            private string idComponentName_ = "";

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public string IdComponentName
            {
              get { return idComponentName_; }
              set { idComponentName_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public override bool Equals(object other)
            {
              return Equals(other as Entry);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public bool Equals(Entry other)
            {
              if (ReferenceEquals(other, null))
              {
                return false;
              }
              if (ReferenceEquals(other, this))
              {
                return true;
              }
              if (IdComponentName != other.IdComponentName) return false;
              return Equals(_unknownFields, other._unknownFields);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public override int GetHashCode()
            {
              int hash = 1;
              if (IdComponentName.Length != 0) hash ^= IdComponentName.GetHashCode();
              if (_unknownFields != null)
              {
                hash ^= _unknownFields.GetHashCode();
              }
              return hash;
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public override string ToString()
            {
              return pb::JsonFormatter.ToDiagnosticString(this);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public void WriteTo(pb::CodedOutputStream output)
            {
              output.WriteRawMessage(this);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
            {
              if (IdComponentName.Length != 0)
              {
                output.WriteRawTag(10);
                output.WriteString(IdComponentName);
              }
              if (_unknownFields != null)
              {
                _unknownFields.WriteTo(ref output);
              }
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public int CalculateSize()
            {
              int size = 0;
              if (IdComponentName.Length != 0)
              {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(IdComponentName);
              }
              if (_unknownFields != null)
              {
                size += _unknownFields.CalculateSize();
              }
              return size;
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public void MergeFrom(Entry other)
            {
              if (other == null)
              {
                return;
              }
              if (other.IdComponentName.Length != 0)
              {
                IdComponentName = other.IdComponentName;
              }
              _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public void MergeFrom(pb::CodedInputStream input)
            {
              input.ReadRawMessage(this);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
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
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                  case 10:
                  {
                    IdComponentName = input.ReadString();
                    break;
                  }
                }
              }
            }
          }
        }
      }

      [DebuggerDisplay("{ToString(),nq}")]
      public sealed class Collar : pb::IMessage<Collar>, pb::IBufferMessage
      {
        private static readonly pb::MessageParser<Collar> _parser = new pb::MessageParser<Collar>(() => new Collar());
        private pb::UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pb::MessageParser<Collar> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
          get { return HoleDefinition.Descriptor.NestedTypes[2]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
          get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Collar()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Collar(Collar other) : this()
        {
          attributes_ = other.attributes_ != null ? other.attributes_.Clone() : null;
          coordinateSettings_ = other.coordinateSettings_ != null ? other.coordinateSettings_.Clone() : null;
          azimuthCorrection_ = other.azimuthCorrection_ != null ? other.azimuthCorrection_.Clone() : null;
          collarProperties_ = other.collarProperties_ != null ? other.collarProperties_.Clone() : null;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Collar Clone()
        {
          return new Collar(this);
        }

        public const int AttributesFieldNumber = 1;
        private AttributeList attributes_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public AttributeList Attributes
        {
          get { return attributes_; }
          set { attributes_ = value; }
        }

        public const int CoordinateSettingsFieldNumber = 2;
        private HoleDefinition.Types.CoordinateSettings coordinateSettings_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HoleDefinition.Types.CoordinateSettings CoordinateSettings
        {
          get { return coordinateSettings_; }
          set { coordinateSettings_ = value; }
        }

        public const int AzimuthCorrectionFieldNumber = 3;
        private HoleDefinition.Types.Collar.Types.AzimuthCorrection azimuthCorrection_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HoleDefinition.Types.Collar.Types.AzimuthCorrection AzimuthCorrection
        {
          get { return azimuthCorrection_; }
          set { azimuthCorrection_ = value; }
        }

        public const int CollarPropertiesFieldNumber = 4;
        private HoleDefinition.Types.Collar.Types.Properties collarProperties_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HoleDefinition.Types.Collar.Types.Properties CollarProperties
        {
          get { return collarProperties_; }
          set { collarProperties_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
          return Equals(other as Collar);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(Collar other)
        {
          if (ReferenceEquals(other, null))
          {
            return false;
          }
          if (ReferenceEquals(other, this))
          {
            return true;
          }
          if (!object.Equals(Attributes, other.Attributes)) return false;
          if (!object.Equals(CoordinateSettings, other.CoordinateSettings)) return false;
          if (!object.Equals(AzimuthCorrection, other.AzimuthCorrection)) return false;
          if (!object.Equals(CollarProperties, other.CollarProperties)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
          int hash = 1;
          if (attributes_ != null) hash ^= Attributes.GetHashCode();
          if (coordinateSettings_ != null) hash ^= CoordinateSettings.GetHashCode();
          if (azimuthCorrection_ != null) hash ^= AzimuthCorrection.GetHashCode();
          if (collarProperties_ != null) hash ^= CollarProperties.GetHashCode();
          if (_unknownFields != null)
          {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
          output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
          if (attributes_ != null)
          {
            output.WriteRawTag(10);
            output.WriteMessage(Attributes);
          }
          if (coordinateSettings_ != null)
          {
            output.WriteRawTag(18);
            output.WriteMessage(CoordinateSettings);
          }
          if (azimuthCorrection_ != null)
          {
            output.WriteRawTag(26);
            output.WriteMessage(AzimuthCorrection);
          }
          if (collarProperties_ != null)
          {
            output.WriteRawTag(34);
            output.WriteMessage(CollarProperties);
          }
          if (_unknownFields != null)
          {
            _unknownFields.WriteTo(ref output);
          }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
          int size = 0;
          if (attributes_ != null)
          {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Attributes);
          }
          if (coordinateSettings_ != null)
          {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(CoordinateSettings);
          }
          if (azimuthCorrection_ != null)
          {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(AzimuthCorrection);
          }
          if (collarProperties_ != null)
          {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(CollarProperties);
          }
          if (_unknownFields != null)
          {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(Collar other)
        {
          if (other == null)
          {
            return;
          }
          if (other.attributes_ != null)
          {
            if (attributes_ == null)
            {
              Attributes = new AttributeList();
            }
            Attributes.MergeFrom(other.Attributes);
          }
          if (other.coordinateSettings_ != null)
          {
            if (coordinateSettings_ == null)
            {
              CoordinateSettings = new HoleDefinition.Types.CoordinateSettings();
            }
            CoordinateSettings.MergeFrom(other.CoordinateSettings);
          }
          if (other.azimuthCorrection_ != null)
          {
            if (azimuthCorrection_ == null)
            {
              AzimuthCorrection = new HoleDefinition.Types.Collar.Types.AzimuthCorrection();
            }
            AzimuthCorrection.MergeFrom(other.AzimuthCorrection);
          }
          if (other.collarProperties_ != null)
          {
            if (collarProperties_ == null)
            {
              CollarProperties = new HoleDefinition.Types.Collar.Types.Properties();
            }
            CollarProperties.MergeFrom(other.CollarProperties);
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
          input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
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
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10:
              {
                if (attributes_ == null)
                {
                  Attributes = new AttributeList();
                }
                input.ReadMessage(Attributes);
                break;
              }
              case 18:
              {
                if (coordinateSettings_ == null)
                {
                  CoordinateSettings = new HoleDefinition.Types.CoordinateSettings();
                }
                input.ReadMessage(CoordinateSettings);
                break;
              }
              case 26:
              {
                if (azimuthCorrection_ == null)
                {
                  AzimuthCorrection = new HoleDefinition.Types.Collar.Types.AzimuthCorrection();
                }
                input.ReadMessage(AzimuthCorrection);
                break;
              }
              case 34:
              {
                if (collarProperties_ == null)
                {
                  CollarProperties = new HoleDefinition.Types.Collar.Types.Properties();
                }
                input.ReadMessage(CollarProperties);
                break;
              }
            }
          }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static class Types
        {
          [DebuggerDisplay("{ToString(),nq}")]
          public sealed class AzimuthCorrection : pb::IMessage<AzimuthCorrection>, pb::IBufferMessage
          {
            private static readonly pb::MessageParser<AzimuthCorrection> _parser = new pb::MessageParser<AzimuthCorrection>(() => new AzimuthCorrection());
            private pb::UnknownFieldSet _unknownFields;

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public static pb::MessageParser<AzimuthCorrection> Parser { get { return _parser; } }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public static pbr::MessageDescriptor Descriptor
            {
              get { return HoleDefinition.Types.Collar.Descriptor.NestedTypes[0]; }
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            pbr::MessageDescriptor pb::IMessage.Descriptor
            {
              get { return Descriptor; }
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public AzimuthCorrection()
            {
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public AzimuthCorrection(AzimuthCorrection other) : this()
            {
              correction_ = other.correction_;
              applyFirstAzimuth_ = other.applyFirstAzimuth_;
              _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public AzimuthCorrection Clone()
            {
              return new AzimuthCorrection(this);
            }

            public const int CorrectionFieldNumber = 1;
            private double correction_;

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public double Correction
            {
              get { return correction_; }
              set { correction_ = value; }
            }

            public const int ApplyFirstAzimuthFieldNumber = 2;
            private bool applyFirstAzimuth_;

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public bool ApplyFirstAzimuth
            {
              get { return applyFirstAzimuth_; }
              set { applyFirstAzimuth_ = value; }
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public override bool Equals(object other)
            {
              return Equals(other as AzimuthCorrection);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public bool Equals(AzimuthCorrection other)
            {
              if (ReferenceEquals(other, null))
              {
                return false;
              }
              if (ReferenceEquals(other, this))
              {
                return true;
              }
              if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Correction, other.Correction)) return false;
              if (ApplyFirstAzimuth != other.ApplyFirstAzimuth) return false;
              return Equals(_unknownFields, other._unknownFields);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public override int GetHashCode()
            {
              int hash = 1;
              if (Correction != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Correction);
              if (ApplyFirstAzimuth != false) hash ^= ApplyFirstAzimuth.GetHashCode();
              if (_unknownFields != null)
              {
                hash ^= _unknownFields.GetHashCode();
              }
              return hash;
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public override string ToString()
            {
              return pb::JsonFormatter.ToDiagnosticString(this);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public void WriteTo(pb::CodedOutputStream output)
            {
              output.WriteRawMessage(this);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
            {
              if (Correction != 0D)
              {
                output.WriteRawTag(9);
                output.WriteDouble(Correction);
              }
              if (ApplyFirstAzimuth != false)
              {
                output.WriteRawTag(16);
                output.WriteBool(ApplyFirstAzimuth);
              }
              if (_unknownFields != null)
              {
                _unknownFields.WriteTo(ref output);
              }
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public int CalculateSize()
            {
              int size = 0;
              if (Correction != 0D)
              {
                size += 1 + 8;
              }
              if (ApplyFirstAzimuth != false)
              {
                size += 1 + 1;
              }
              if (_unknownFields != null)
              {
                size += _unknownFields.CalculateSize();
              }
              return size;
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public void MergeFrom(AzimuthCorrection other)
            {
              if (other == null)
              {
                return;
              }
              if (other.Correction != 0D)
              {
                Correction = other.Correction;
              }
              if (other.ApplyFirstAzimuth != false)
              {
                ApplyFirstAzimuth = other.ApplyFirstAzimuth;
              }
              _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public void MergeFrom(pb::CodedInputStream input)
            {
              input.ReadRawMessage(this);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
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
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                  case 9:
                  {
                    Correction = input.ReadDouble();
                    break;
                  }
                  case 16:
                  {
                    ApplyFirstAzimuth = input.ReadBool();
                    break;
                  }
                }
              }
            }
          }

          [DebuggerDisplay("{ToString(),nq}")]
          public sealed class Properties : pb::IMessage<Properties>, pb::IBufferMessage
          {
            private static readonly pb::MessageParser<Properties> _parser = new pb::MessageParser<Properties>(() => new Properties());
            private pb::UnknownFieldSet _unknownFields;

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public static pb::MessageParser<Properties> Parser { get { return _parser; } }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public static pbr::MessageDescriptor Descriptor
            {
              get { return HoleDefinition.Types.Collar.Descriptor.NestedTypes[1]; }
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            pbr::MessageDescriptor pb::IMessage.Descriptor
            {
              get { return Descriptor; }
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public Properties()
            {
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public Properties(Properties other) : this()
            {
              totalDepth_ = other.totalDepth_ != null ? other.totalDepth_.Clone() : null;
              azimuth_ = other.azimuth_ != null ? other.azimuth_.Clone() : null;
              inclination_ = other.inclination_ != null ? other.inclination_.Clone() : null;
              additionalProperties_ = other.additionalProperties_.Clone();
              _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public Properties Clone()
            {
              return new Properties(this);
            }

            public const int TotalDepthFieldNumber = 1;
            private AttributeId totalDepth_;

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public AttributeId TotalDepth
            {
              get { return totalDepth_; }
              set { totalDepth_ = value; }
            }

            public const int AzimuthFieldNumber = 2;
            private AttributeId azimuth_;

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public AttributeId Azimuth
            {
              get { return azimuth_; }
              set { azimuth_ = value; }
            }

            public const int InclinationFieldNumber = 3;
            private AttributeId inclination_;

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public AttributeId Inclination
            {
              get { return inclination_; }
              set { inclination_ = value; }
            }

            public const int AdditionalPropertiesFieldNumber = 4;
            private static readonly pb::FieldCodec<AttributeId> _repeated_additionalProperties_codec
                = pb::FieldCodec.ForMessage(34, AttributeId.Parser);
            private readonly pbc::RepeatedField<AttributeId> additionalProperties_ = new pbc::RepeatedField<AttributeId>();

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public pbc::RepeatedField<AttributeId> AdditionalProperties
            {
              get { return additionalProperties_; }
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public override bool Equals(object other)
            {
              return Equals(other as Properties);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public bool Equals(Properties other)
            {
              if (ReferenceEquals(other, null))
              {
                return false;
              }
              if (ReferenceEquals(other, this))
              {
                return true;
              }
              if (!object.Equals(TotalDepth, other.TotalDepth)) return false;
              if (!object.Equals(Azimuth, other.Azimuth)) return false;
              if (!object.Equals(Inclination, other.Inclination)) return false;
              if (!additionalProperties_.Equals(other.additionalProperties_)) return false;
              return Equals(_unknownFields, other._unknownFields);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public override int GetHashCode()
            {
              int hash = 1;
              if (totalDepth_ != null) hash ^= TotalDepth.GetHashCode();
              if (azimuth_ != null) hash ^= Azimuth.GetHashCode();
              if (inclination_ != null) hash ^= Inclination.GetHashCode();
              hash ^= additionalProperties_.GetHashCode();
              if (_unknownFields != null)
              {
                hash ^= _unknownFields.GetHashCode();
              }
              return hash;
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public override string ToString()
            {
              return pb::JsonFormatter.ToDiagnosticString(this);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public void WriteTo(pb::CodedOutputStream output)
            {
              output.WriteRawMessage(this);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
            {
              if (totalDepth_ != null)
              {
                output.WriteRawTag(10);
                output.WriteMessage(TotalDepth);
              }
              if (azimuth_ != null)
              {
                output.WriteRawTag(18);
                output.WriteMessage(Azimuth);
              }
              if (inclination_ != null)
              {
                output.WriteRawTag(26);
                output.WriteMessage(Inclination);
              }
              additionalProperties_.WriteTo(ref output, _repeated_additionalProperties_codec);
              if (_unknownFields != null)
              {
                _unknownFields.WriteTo(ref output);
              }
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public int CalculateSize()
            {
              int size = 0;
              if (totalDepth_ != null)
              {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(TotalDepth);
              }
              if (azimuth_ != null)
              {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(Azimuth);
              }
              if (inclination_ != null)
              {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inclination);
              }
              size += additionalProperties_.CalculateSize(_repeated_additionalProperties_codec);
              if (_unknownFields != null)
              {
                size += _unknownFields.CalculateSize();
              }
              return size;
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public void MergeFrom(Properties other)
            {
              if (other == null)
              {
                return;
              }
              if (other.totalDepth_ != null)
              {
                if (totalDepth_ == null)
                {
                  TotalDepth = new AttributeId();
                }
                TotalDepth.MergeFrom(other.TotalDepth);
              }
              if (other.azimuth_ != null)
              {
                if (azimuth_ == null)
                {
                  Azimuth = new AttributeId();
                }
                Azimuth.MergeFrom(other.Azimuth);
              }
              if (other.inclination_ != null)
              {
                if (inclination_ == null)
                {
                  Inclination = new AttributeId();
                }
                Inclination.MergeFrom(other.Inclination);
              }
              additionalProperties_.Add(other.additionalProperties_);
              _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            public void MergeFrom(pb::CodedInputStream input)
            {
              input.ReadRawMessage(this);
            }

            [DebuggerNonUserCode]
            [GeneratedCode("protoc", null)]
            void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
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
                    _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                  case 10:
                  {
                    if (totalDepth_ == null)
                    {
                      TotalDepth = new AttributeId();
                    }
                    input.ReadMessage(TotalDepth);
                    break;
                  }
                  case 18:
                  {
                    if (azimuth_ == null)
                    {
                      Azimuth = new AttributeId();
                    }
                    input.ReadMessage(Azimuth);
                    break;
                  }
                  case 26:
                  {
                    if (inclination_ == null)
                    {
                      Inclination = new AttributeId();
                    }
                    input.ReadMessage(Inclination);
                    break;
                  }
                  case 34:
                  {
                    additionalProperties_.AddEntriesFrom(ref input, _repeated_additionalProperties_codec);
                    break;
                  }
                }
              }
            }
          }
        }
      }

      [DebuggerDisplay("{ToString(),nq}")]
      public sealed class Trench : pb::IMessage<Trench>, pb::IBufferMessage
      {
        private static readonly pb::MessageParser<Trench> _parser = new pb::MessageParser<Trench>(() => new Trench());
        private pb::UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pb::MessageParser<Trench> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
          get { return HoleDefinition.Descriptor.NestedTypes[3]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
          get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Trench()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Trench(Trench other) : this()
        {
          attributes_ = other.attributes_ != null ? other.attributes_.Clone() : null;
          coordinateSettings_ = other.coordinateSettings_ != null ? other.coordinateSettings_.Clone() : null;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Trench Clone()
        {
          return new Trench(this);
        }

        public const int AttributesFieldNumber = 1;
        private AttributeList attributes_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public AttributeList Attributes
        {
          get { return attributes_; }
          set { attributes_ = value; }
        }

        public const int CoordinateSettingsFieldNumber = 2;
        private HoleDefinition.Types.CoordinateSettings coordinateSettings_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public HoleDefinition.Types.CoordinateSettings CoordinateSettings
        {
          get { return coordinateSettings_; }
          set { coordinateSettings_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
          return Equals(other as Trench);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(Trench other)
        {
          if (ReferenceEquals(other, null))
          {
            return false;
          }
          if (ReferenceEquals(other, this))
          {
            return true;
          }
          if (!object.Equals(Attributes, other.Attributes)) return false;
          if (!object.Equals(CoordinateSettings, other.CoordinateSettings)) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
          int hash = 1;
          if (attributes_ != null) hash ^= Attributes.GetHashCode();
          if (coordinateSettings_ != null) hash ^= CoordinateSettings.GetHashCode();
          if (_unknownFields != null)
          {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
          output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
          if (attributes_ != null)
          {
            output.WriteRawTag(10);
            output.WriteMessage(Attributes);
          }
          if (coordinateSettings_ != null)
          {
            output.WriteRawTag(18);
            output.WriteMessage(CoordinateSettings);
          }
          if (_unknownFields != null)
          {
            _unknownFields.WriteTo(ref output);
          }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
          int size = 0;
          if (attributes_ != null)
          {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Attributes);
          }
          if (coordinateSettings_ != null)
          {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(CoordinateSettings);
          }
          if (_unknownFields != null)
          {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(Trench other)
        {
          if (other == null)
          {
            return;
          }
          if (other.attributes_ != null)
          {
            if (attributes_ == null)
            {
              Attributes = new AttributeList();
            }
            Attributes.MergeFrom(other.Attributes);
          }
          if (other.coordinateSettings_ != null)
          {
            if (coordinateSettings_ == null)
            {
              CoordinateSettings = new HoleDefinition.Types.CoordinateSettings();
            }
            CoordinateSettings.MergeFrom(other.CoordinateSettings);
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
          input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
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
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10:
              {
                if (attributes_ == null)
                {
                  Attributes = new AttributeList();
                }
                input.ReadMessage(Attributes);
                break;
              }
              case 18:
              {
                if (coordinateSettings_ == null)
                {
                  CoordinateSettings = new HoleDefinition.Types.CoordinateSettings();
                }
                input.ReadMessage(CoordinateSettings);
                break;
              }
            }
          }
        }
      }
    }
  }
}
