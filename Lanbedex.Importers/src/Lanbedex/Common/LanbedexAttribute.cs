/*
 * Describes block model fields as typed attributes that know their field index, name and .NET
 * type, and how to convert a raw value. LanbedexAttributeFactory maps each SoldeTec field type to
 * one attribute subclass, using precision as well for integers. The block model code later
 * switches on these subclasses to choose how to read each field.
 */
using SoldeTec;
using System.ComponentModel;
using Lanbedex.Importers.Common.Misc;

namespace Lanbedex.Importers.Lanbedex.Common;

/// <summary>
/// Index is the field index the source is queried with, Name is the field name, and Type is the
/// .NET type values are converted to.
/// </summary>
public abstract class LanbedexAttribute
{
    internal LanbedexAttribute (int index, string name, Type type)
    {
        Index = index;
        Name = name;
        Type = type;
    }

    public int Index { get; }
    public string Name { get; }
    public Type Type { get; }
    public override string ToString() => $"{Name}: {Index}, type '{Type}'";
}

public abstract class NumericLanbedexAttribute : LanbedexAttribute
{
    public abstract double GetNumericValue(object rawValue);

    protected NumericLanbedexAttribute(int index, string name, Type type) : base (index, name, type)
    {

    }
}

public class NumericLanbedexAttribute<T> : NumericLanbedexAttribute
{
    private Func<object, T> _valueGetter;

    /// <summary>
    /// Only numeric T are accepted; any other type throws ArgumentException at construction.
    /// </summary>
    public NumericLanbedexAttribute(int index, string name, Func<object, T> valueGetter) : base(index, name, typeof(T))
    {
        if(!NumericExtensions.IsNumericType(typeof(T)))
		{
            throw new ArgumentException($"Type '{typeof(T)}' is not numeric.");
		}

        _valueGetter = valueGetter;
    }

    public T GetValue(object rawValue) => _valueGetter.Invoke(rawValue);
    /// <summary>
    /// Runs the typed getter and widens its result, so a short, float or long attribute still
    /// yields a double.
    /// </summary>
    public override double GetNumericValue(object rawValue) => Convert.ToDouble(_valueGetter.Invoke(rawValue));
}

public class StringLanbedexAttribute : LanbedexAttribute
{
    private Func<object, string> _valueGetter;
    
	internal StringLanbedexAttribute(int index, string name, Func<object, string> valueGetter) : base(index, name, typeof(string))
    {
        _valueGetter = valueGetter;
	}

    public string GetStringValue(object rawValue) => _valueGetter.Invoke(rawValue);
}
public class BoolLanbedexAttribute : LanbedexAttribute
{
    private Func<object, bool> _valueGetter;
    
	internal BoolLanbedexAttribute(int index, string name, Func<object, bool> valueGetter) : base(index, name, typeof(bool))
    {
        _valueGetter = valueGetter;
	}

    public bool GetBooleanValue(object rawValue) => _valueGetter.Invoke(rawValue);
}

internal static class LanbedexAttributeFactory
{
	/// <summary>
	/// Walks fields 0 to count-1 of the structure and returns one attribute per field, in that
	/// order.
	/// </summary>
	public static IReadOnlyList<LanbedexAttribute> GenerateFieldDefinitions(DbTextWrapper mmDataWrapper)
	{
		var fieldCount = mmDataWrapper.Structure.GetFieldCount();
		var fields = new List<LanbedexAttribute>(fieldCount);
        try
        {
            for (int fld = 0; fld < fieldCount; fld++)
            {
                var mmField = mmDataWrapper.Structure.GetField(fld);

                var field = GenerateAttribute(mmField.GetAttributeType(), mmField.GetName(), mmField.GetIndex(), mmField.GetPrecision());
                fields.Add(field);
            }

        } catch (Exception ex)
        {
            throw ex;
        }

		return fields;
	}

    internal static LanbedexAttribute GenerateAttribute(LanbedexObjectDescription.AttributeDefinitionType type, string name, int index, int precision)
    {
		switch (type)
		{
			case LanbedexObjectDescription.AttributeDefinitionType.Integer:
			{
				// An integer field with positive precision carries decimals, so it becomes a
				// double attribute. Precision 0 or below keeps it as int.
				if (precision <= 0)
				{
					// Convert.ToInt32 as the getter turns a null raw value into 0 and parses
					// numeric strings.
					return new NumericLanbedexAttribute<int>(index, name, Convert.ToInt32);
				}
				else
				{
					return new NumericLanbedexAttribute<double>(index, name, Convert.ToDouble);
				}
			}
			case LanbedexObjectDescription.AttributeDefinitionType.Boolean:
			{
				// Boolean (MT_ISTRING) fields are read as booleans, not as strings.
				return new BoolLanbedexAttribute(index, name, Convert.ToBoolean);
			}
			case LanbedexObjectDescription.AttributeDefinitionType.Real:
			{
				return new NumericLanbedexAttribute<double>(index, name, Convert.ToDouble);
			}
            case LanbedexObjectDescription.AttributeDefinitionType.Text:
			{
                return new StringLanbedexAttribute(index, name, Convert.ToString);
			}
			// Short, Single and Long keep their own widths here, but the block provider hands all
			// of them to the reader as doubles.
			case LanbedexObjectDescription.AttributeDefinitionType.Short:
			{
				return new NumericLanbedexAttribute<short>(index, name, Convert.ToInt16);
			}
			case LanbedexObjectDescription.AttributeDefinitionType.Single:
			{
				return new NumericLanbedexAttribute<float>(index, name, Convert.ToSingle);
			}
			case LanbedexObjectDescription.AttributeDefinitionType.Long:
			{
				return new NumericLanbedexAttribute<long>(index, name, Convert.ToInt64);
			}
			default:
			{
				// Any type without a case stops attribute generation with this exception.
				throw new InvalidEnumArgumentException($"Unhandled data type encountered in attribute '{name}': {type}");
			}
		}
	}
}
