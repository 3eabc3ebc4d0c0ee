/*
 * Describes an attribute definition backed by a native 8-byte object and turns its format type,
 * precision and date settings into a format pattern for a given culture. GetFormatString first
 * asks LanbedexObjectDescription for a pattern. It falls back to the culture's date and time
 * patterns only when that lookup returns null. GetFormatAndUnitString appends the unit label to
 * whatever GetFormatString returns. CleanUp releases and frees the native object, whether it is
 * reached through Dispose or the finalizer.
 */
using System;
using System.Runtime.InteropServices;

namespace SoldeTec;

public partial class TriAttributeDefinitionWrapper : IDisposable
{
	/// <summary>
	/// Returns the shared pattern when one exists. Otherwise date and dateTime pick a culture
	/// pattern by their sub-type, colour and unlisted date sub-types give null, and any other
	/// format type throws.
	/// </summary>
	public string GetFormatString(System.Globalization.CultureInfo culture)
	{
		string returnValue = LanbedexObjectDescription.GetFormatString(m_formatType, (int)m_precision, culture);
		if (returnValue != null)
		{
			GC.KeepAlive(this);
			return returnValue;
		}
		switch (m_formatType)
		{
		case LanbedexObjectDescription.AttributeFormatType.date:
			switch (m_dateFormatType)
			{
			case mmutilities.DateTime.EDateFormattingTypes.ISO_Compact:
			{
				// ISO_Compact uses the sortable pattern for both date and dateTime.
				string temp = culture.DateTimeFormat.SortableDateTimePattern;
				GC.KeepAlive(this);
				return temp;
			}
			case mmutilities.DateTime.EDateFormattingTypes.ShortDateTime:
			{
				string temp = culture.DateTimeFormat.ShortDatePattern;
				GC.KeepAlive(this);
				return temp;
			}
			// ShortAMPM gives the same short date pattern as ShortDateTime, and LongDateBlanks
			// gives the same long date pattern as LongDateTime.
			case mmutilities.DateTime.EDateFormattingTypes.ShortAMPM:
			{
				string temp = culture.DateTimeFormat.ShortDatePattern;
				GC.KeepAlive(this);
				return temp;
			}
			case mmutilities.DateTime.EDateFormattingTypes.LongDateTime:
			{
				string temp = culture.DateTimeFormat.LongDatePattern;
				GC.KeepAlive(this);
				return temp;
			}
			case mmutilities.DateTime.EDateFormattingTypes.LongDateBlanks:
			{
				string temp = culture.DateTimeFormat.LongDatePattern;
				GC.KeepAlive(this);
				return temp;
			}
			default:
				return null;
			}
		case LanbedexObjectDescription.AttributeFormatType.dateTime:
			switch (m_dateTimeFormatType)
			{
			case mmutilities.DateTime.EDateTimeFormattingTypes.ISO_Compact:
			{
				string temp = culture.DateTimeFormat.SortableDateTimePattern;
				GC.KeepAlive(this);
				return temp;
			}
			case mmutilities.DateTime.EDateTimeFormattingTypes.ShortDateTime:
			{
				// The date and time patterns are joined with one space; with the invariant culture
				// this gives "MM/dd/yyyy HH:mm".
				string timePattern = culture.DateTimeFormat.ShortTimePattern;
				string sep = " ";
				string temp = culture.DateTimeFormat.ShortDatePattern + sep + timePattern;
				GC.KeepAlive(this);
				return temp;
			}
			case mmutilities.DateTime.EDateTimeFormattingTypes.ShortAMPM:
			{
				string timePattern = culture.DateTimeFormat.ShortTimePattern;
				string sep = " ";
				string temp = culture.DateTimeFormat.ShortDatePattern + sep + timePattern;
				GC.KeepAlive(this);
				return temp;
			}
			case mmutilities.DateTime.EDateTimeFormattingTypes.LongDateTime:
			{
				string timePattern = culture.DateTimeFormat.LongTimePattern;
				string sep = " ";
				string temp = culture.DateTimeFormat.LongDatePattern + sep + timePattern;
				GC.KeepAlive(this);
				return temp;
			}
			case mmutilities.DateTime.EDateTimeFormattingTypes.LongDateBlanks:
			{
				// LongDateBlanks uses the culture's full pattern instead of joining the long date
				// and long time patterns.
				string temp = culture.DateTimeFormat.FullDateTimePattern;
				GC.KeepAlive(this);
				return temp;
			}
			case mmutilities.DateTime.EDateTimeFormattingTypes.ShortTimeColon:
			{
				// Only the time part is returned here.
				string temp = culture.DateTimeFormat.ShortTimePattern;
				GC.KeepAlive(this);
				return temp;
			}
			default:
				return null;
			}
		case LanbedexObjectDescription.AttributeFormatType.colour:
			return null;
		default:
		{
			// Reached for any format type other than date, dateTime or colour once the shared
			// lookup has returned null.
			throw new Exception("Format Type " + m_formatType + " is not valid.");
		}
		}
	}

	/// <summary>
	/// With a null unit label the format is returned alone. With a label, the two are joined by a
	/// space, and a null format leaves just a leading space before the label, because string
	/// concatenation treats null as empty.
	/// </summary>
	public string GetFormatAndUnitString(System.Globalization.CultureInfo culture)
	{
		string formatString;
		formatString = GetFormatString(culture);
		string unitLabel = GetUnitLabel();
		if (unitLabel != null)
		{
			string text = formatString + " " + unitLabel;
			GC.KeepAlive(this);
			return text;
		}
		GC.KeepAlive(this);
		return formatString;
	}

	unsafe ~TriAttributeDefinitionWrapper()
	{
		CleanUp();
	}

	/// <summary>
	/// Stored unsigned and cast to int for callers.
	/// </summary>
	public int Precision => (int)m_precision;

	public LanbedexObjectDescription.AttributeFormatType FormatType => m_formatType;

	public LanbedexObjectDescription.AttributeDefinitionType DefinitionType => m_definitionType;

	internal unsafe TriStore.CMMTriAttributeDefinition* Instance => m_instance;

	protected unsafe TriStore.CMMTriAttributeDefinition* m_instance;

	protected uint m_precision;

	protected LanbedexObjectDescription.AttributeFormatType m_formatType;

	protected LanbedexObjectDescription.AttributeDefinitionType m_definitionType;

	protected mmutilities.DateTime.EDateFormattingTypes m_dateFormatType;

	protected mmutilities.DateTime.EDateTimeFormattingTypes m_dateTimeFormatType;

	/// <summary>
	/// Releases the native definition and frees its 8 bytes, then clears m_instance so a later call
	/// does nothing.
	/// </summary>
	protected unsafe void CleanUp()
	{
		if (m_instance != null)
		{
			TriStore.CMMTriAttributeDefinition* unmanaged = m_instance;
			Module1.AttributeDefinitionRelease(unmanaged);
			Module1.delete(unmanaged, 8ul);
			m_instance = null;
		}
	}

	/// <summary>
	/// U1 marshals the flag as one byte; both branches run CleanUp.
	/// </summary>
	protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Execute cleanup - will call a virtual on the unmanaged object
		// I don't want this to be a virtual - the finalizer calls this!
		if (disposing)
		{
			CleanUp();
		}
		else
		{
			CleanUp();
		}
	}



	#region IDisposable Members

	// This IDisposable implementation is for "controlled unmanaged resource disposal", 
	// not to be confused with "controlled garbage collection" (yikes)

	// Do not make this method virtual.  
	// A derived class should not be allowed to override this method.
	public void Dispose()
	{
		Dispose(true);

		// This object will be cleaned up by the Dispose method.
		// Therefore, you should call GC.SupressFinalize to
		// take this object off the finalization queue 
		// and prevent finalization code for this object
		// from executing a second time.
		GC.SuppressFinalize(this);
		//make sure we clean up
		GC.KeepAlive(this);
	}
	#endregion IDisposable Members
}
