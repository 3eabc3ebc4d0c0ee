/*
 * Wraps a native DbText field: the constructor keeps the field pointer and chooses a display
 * format from the attribute type, and the two getters read the field's strings from native code.
 */
using System;
using System.Globalization;
using DbText;

namespace SoldeTec;

public partial class CDbTextFieldWrapper
{
	/// <summary>
	/// Takes ownership of a 160-byte field block from the structure; numeric fields show as numbers.
	/// </summary>
	internal unsafe CDbTextFieldWrapper(CDbTextField* instance)
	{
		m_instance = instance;
		LanbedexObjectDescription.AttributeDefinitionType type = GetAttributeType();
		// Only Text and Boolean fields get no format; every other type, including Integer and
		// Short, is formatted as a number.
		m_formatType = type == LanbedexObjectDescription.AttributeDefinitionType.Text || type == LanbedexObjectDescription.AttributeDefinitionType.Boolean
			? LanbedexObjectDescription.AttributeFormatType.none
			: LanbedexObjectDescription.AttributeFormatType.number;
	}

	public unsafe string GetName()
	{
		string returnValue = Module1.DbTextFieldGetName(m_instance);
		// Keeps the wrapper reachable until the native read returns.
		GC.KeepAlive(this);
		return returnValue;
	}

	public unsafe string GetUnitLabel()
	{
		string returnValue = Module1.DbTextFieldGetUnit(m_instance);
		GC.KeepAlive(this);
		return returnValue;
	}
}
