/*
 * Extension methods that turn drillhole schema and value messages into plain .NET forms: an
 * attribute into a ColumnDefinition, a data type into a CLR type, and a data value into a boxed
 * object.
 */
using BrabeNix.DrillholeCollection;

namespace BrabeNix
{
	public static class DrillholeExtensions
	{
		public static ColumnDefinition ToColumnDefinition(this Lanbedex.Drillhole.V2.Attribute attribute)
		{
			return new ColumnDefinition()
			{
				Name = attribute.Name,
				Id = attribute.AttributeId.Id,
				Type = attribute.Type.ToType()
			};
		}

		/// <summary>
		/// Each kind maps back to a single CLR type. Short and long columns come back as int, and
		/// float and decimal as double; Reference and unknown kinds become string.
		/// </summary>
		public static System.Type ToType(this Lanbedex.Drillhole.V2.AttributeDataType attributeDataType)
		{
			switch (attributeDataType)
			{
				case Lanbedex.Drillhole.V2.AttributeDataType.Boolean:
					return typeof(bool);
				case Lanbedex.Drillhole.V2.AttributeDataType.Double:
					return typeof(double);
				case Lanbedex.Drillhole.V2.AttributeDataType.Integer:
					return typeof(int);
				case Lanbedex.Drillhole.V2.AttributeDataType.Timestamp:
					return typeof(System.DateTime);
				default:
					return typeof(string);
			}
		}

		/// <summary>
		/// Returns the value of whichever oneof case is set, or null when none is. Timestamps are
		/// converted to local time, undoing the UTC conversion used when publishing. Reference
		/// values are returned as the message itself.
		/// </summary>
		public static object ToValue(this Lanbedex.Drillhole.V2.AttributeDataValue attributeDataValue)
		{
			if (attributeDataValue.ValueCase == Lanbedex.Drillhole.V2.AttributeDataValue.ValueOneofCase.DoubleValue)
			{
				return attributeDataValue.DoubleValue;
			}
			if (attributeDataValue.ValueCase == Lanbedex.Drillhole.V2.AttributeDataValue.ValueOneofCase.Int32Value)
			{
				return attributeDataValue.Int32Value;
			}
			if (attributeDataValue.ValueCase == Lanbedex.Drillhole.V2.AttributeDataValue.ValueOneofCase.StringValue)
			{
				return attributeDataValue.StringValue;
			}
			if (attributeDataValue.ValueCase == Lanbedex.Drillhole.V2.AttributeDataValue.ValueOneofCase.BooleanValue)
			{
				return attributeDataValue.BooleanValue;
			}
			if (attributeDataValue.ValueCase == Lanbedex.Drillhole.V2.AttributeDataValue.ValueOneofCase.TimestampValue)
			{
				return attributeDataValue.TimestampValue.ToDateTime().ToLocalTime();
			}
			if (attributeDataValue.ValueCase == Lanbedex.Drillhole.V2.AttributeDataValue.ValueOneofCase.ReferenceValue)
			{
				return attributeDataValue.ReferenceValue;
			}
			return null;
		}
	}
}
