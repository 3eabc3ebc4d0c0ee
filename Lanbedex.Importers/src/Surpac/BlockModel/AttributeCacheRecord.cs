/*
 * Holds one attribute's value for the current block, together with its column definition and its
 * position in the column list, and converts the stored object on request. The value may be a plain
 * number, a string, or a SurpacResult from a calculated expression. ValueNumeric and ValueString
 * throw when the stored kind cannot be converted, while ToString falls back to "<Indeterminate>".
 */
using Lanbedex.Importers.Common.Misc;
using Lanbedex.Importers.Surpac.BlockModel.CalculatedExpression;
using System;

namespace Lanbedex.Importers.Surpac.BlockModel
{
    internal class AttributeCacheRecord
    {
        internal AttributeCacheRecord(int index, SurpacAttribute definition)
        {
            Index = index;
            Definition = definition;
            // The value stays null until a caller assigns it.
            Value = null;
        }

        internal SurpacAttribute Definition { get; }

        internal int Index { get; }

        internal string Name => Definition.ColumnName;

        internal object Value { get; set; }

        /// <summary>
        /// A string value throws here even when its text looks numeric. A SurpacResult is accepted
        /// only when its Type is Numeric.
        /// </summary>
        internal double ValueNumeric => Value.IsNumericType() ? Convert.ToDouble(Value) :
            Value is SurpacResult expr && expr.Type == SurpacResultType.Numeric
            ? expr.Numeric : throw new Exception("Value is not a double.");

        /// <summary>
        /// A numeric SurpacResult becomes text through double.ToString under the current culture,
        /// so 1.5 may print as "1,5". A plain boxed number that is not wrapped in a SurpacResult
        /// throws.
        /// </summary>
        internal string ValueString => Value is string str ? str :
            Value is SurpacResult expr
            ? expr.Type == SurpacResultType.String ? expr.Text :
                expr.Type == SurpacResultType.Numeric ? expr.Numeric.ToString() :
                    throw new Exception("Value is not a string or convertible to a string.")

            : throw new Exception("Value is not a string.");

        public override string ToString()
        {
            string vString;
            if (Value.IsNumericType()) vString = Convert.ToDouble(Value).ToString();
            else if (Value is string str) vString = str;
            else if (Value is SurpacResult val)
            {
                // Result types other than Numeric and String print as the placeholder instead of
                // throwing.
                vString = val.Type == SurpacResultType.Numeric ? val.Numeric.ToString() :
                    val.Type == SurpacResultType.String ? val.Text : "<Indeterminate>";
            }
            else
                vString = "<Indeterminate>";
            return Definition.ColumnName + ": " + vString;
        }
    }
}
