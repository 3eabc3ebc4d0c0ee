namespace mmutilities;

/// <summary>
/// How dates and date-times are shown.
/// </summary>
public static class DateTime
{
	public enum EDateFormattingTypes
	{
		ISO_Compact = 0,
		ShortDateTime = 1,
		ShortAMPM = 2,
		LongDateTime = 3,
		LongDateBlanks = 4
	}

	public enum EDateTimeFormattingTypes
	{
		ISO_Compact = 0,
		ShortDateTime = 1,
		ShortAMPM = 2,
		LongDateTime = 3,
		LongDateBlanks = 4,
		ShortTimeColon = 5
	}
}
