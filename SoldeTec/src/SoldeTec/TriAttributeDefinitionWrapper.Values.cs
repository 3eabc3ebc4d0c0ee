using System;

namespace SoldeTec;

public partial class TriAttributeDefinitionWrapper
{
	/// <summary>
	/// Takes ownership of an 8-byte definition block and reads its precision and formats.
	/// </summary>
	internal unsafe TriAttributeDefinitionWrapper(TriStore.CMMTriAttributeDefinition* instance)
	{
		m_instance = instance;
		m_precision = Module1.AttributeDefinitionGetPrecision(instance);
		m_formatType = Module1.AttributeDefinitionGetFormat(instance);
		m_definitionType = Module1.AttributeDefinitionGetType(instance);
		int dateFormat = Module1.AttributeDefinitionGetDateFormat(instance);
		m_dateFormatType = (mmutilities.DateTime.EDateFormattingTypes)dateFormat;
		m_dateTimeFormatType = (mmutilities.DateTime.EDateTimeFormattingTypes)dateFormat;
	}

	public unsafe string GetUnitLabel()
	{
		string returnValue = Module1.AttributeDefinitionGetUnit(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}

	/// <summary>
	/// A new wrapper of the default value, which the caller disposes.
	/// </summary>
	public unsafe TriAttributeValueWrapper GetDefaultValue()
	{
		TriStore.CMMTriAttributeValue* value = (TriStore.CMMTriAttributeValue*)Module1.@new(104ul);
		try
		{
			Module1.AttributeDefinitionGetDefault(m_instance, value);
		}
		catch
		{
			Module1.delete(value, 104ul);
			throw;
		}
		GC.KeepAlive(this);
		return new TriAttributeValueWrapper(value);
	}
}
