using System;
using System.Globalization;

/// <summary>
/// The attribute kinds and display formats that DbText fields and triangulation attributes share.
/// </summary>
public static class LanbedexObjectDescription
{
	public enum AttributeDefinitionType
	{
		Real = 0,
		Text = 1,
		Integer = 2,
		Boolean = 3,
		Short = 4,
		Long = 5,
		Single = 6,
		Numeric = 7
	}

	public enum AttributeFormatType
	{
		none = 0,
		number = 1,
		date = 2,
		dateTime = 3,
		colour = 4
	}

	public enum TriangulationValidationState
	{
		NotValidated = 0,
		Valid = 1,
		Open = 2,
		SelfIntersecting = 3,
		Inconsistent = 4
	}

	/// <summary>
	/// The native validation flag of the state: 0 for not validated, then 1, 2, 4 and 8.
	/// </summary>
	public static int GetValidationEnum(TriangulationValidationState state)
	{
		return state == TriangulationValidationState.NotValidated ? 0 : 1 << ((int)state - 1);
	}

	/// <summary>
	/// DbText type codes are the definition type's values.
	/// </summary>
	public static AttributeDefinitionType AttributeTypeFromDbTextType(int dbTextType)
	{
		return (AttributeDefinitionType)dbTextType;
	}

	/// <summary>
	/// A .NET format string for the format type: fixed-point with the precision for numbers, empty for
	/// none; null for dates, date-times and colours, whose patterns the caller takes from the culture.
	/// </summary>
	public static string GetFormatString(AttributeFormatType formatType, int precision, CultureInfo culture)
	{
		switch (formatType)
		{
		case AttributeFormatType.none:
			return "";
		case AttributeFormatType.number:
			return "F" + Math.Max(precision, 0).ToString(CultureInfo.InvariantCulture);
		default:
			return null;
		}
	}
}
