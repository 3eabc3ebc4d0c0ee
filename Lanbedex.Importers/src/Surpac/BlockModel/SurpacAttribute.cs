using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Common.Geometry;
using CCE = Lanbedex.Importers.Surpac.BlockModel.CalculatedExpression;


namespace Lanbedex.Importers.Surpac.BlockModel
{
    public class SurpacAttribute : IBlockColumn
    {
        /// <summary>
        /// Only meant to be constructed by SurpacReader.
        /// </summary>
        public SurpacAttribute()
        {}


        /// <summary>
        /// The name of the column.
        /// </summary>
        public string ColumnName { get; internal set; }

        /// <summary>
        /// True if the value is a number.
        /// </summary>
        public bool IsNumeric =>
            AttributeType == SurpacAttributeType.Double ||
            AttributeType == SurpacAttributeType.Float  ||
            AttributeType == SurpacAttributeType.Int;


        /// <summary>
        /// True if the column contains string data.
        /// </summary>
        public bool IsString => AttributeType == SurpacAttributeType.Alphanumeric;


        /// <summary>
        /// The description of the column.
        /// </summary>
        public string Description { get; internal set; }


        /// <summary>
        /// True if the column contains a calculated expression column.
        /// </summary>
        public bool Calculated { get; internal set; }

        
        /// <summary>
        /// Gets the number of decimal places for this column.
        /// </summary>
        public int DecimalPlaces { get; internal set; }


        /// <summary>
        /// Gets the calculation expression for this column.
        /// </summary>
        public string CalculationExpression { get; internal set; }


        /// <summary>
        /// Gets the data type for this column.
        /// </summary>
        public SurpacAttributeType AttributeType { get; internal set; }


        /// <summary>
        /// The default string value.
        /// </summary>
        public string DefaultString { get; internal set; }

        /// <summary>
        /// The default double value.
        /// </summary>
        public double DefaultDouble { get; internal set; }


        /// <summary>
        /// The compiled expression if the column is computed.
        /// </summary>
        internal CCE.SurpacExpression CompiledExpression { get; set; }

        /// <summary>
        /// True if the attribute is calculated and has a valid expression.
        /// </summary>
        public bool CalculationExpressionValid => Calculated && CompiledExpression != null;


        /// <summary>
        /// Loads the compiled expression if the column is calculated.
        /// </summary>
        /// <param name="centroid">The current block centroid.</param>
        /// <param name="blockSize">The current block dimensions.</param>
        /// <param name="calcExpr">The current expression list.</param>
        /// <param name="attrValues">The current list of raw blast values.</param>
        internal void LoadCalculated(
            in Vertex3D centroid, in Vertex3D blockSize,
            CCE.SurpacExpression[] calcExpr,
            object[] attrValues
            )
        {
            // Does nothing for a column without a compiled expression, so non-calculated columns
            // can be passed safely in loops.
            CompiledExpression?.SetData(in centroid, in blockSize, calcExpr, attrValues);
        }


        /// <summary>
        /// Clears the compiled expression's cached result value.
        /// </summary>
        internal void ClearCachedValue() { CompiledExpression?.ClearCache(); }


        /// <summary>
        /// Gets the compiled result from this column.
        /// </summary>
        internal CCE.SurpacResult GetCalculatedValue() =>
            CompiledExpression?.GetValue() ?? (CCE.SurpacResult)(string)null;


        /// <summary>
        /// Calculated takes precedence, so a calculated column is never reported as Numeric even
        /// though its type is set to Int.
        /// </summary>
        public override string ToString() =>
            ColumnName + ": " + (Calculated ? "Calculated" :
            IsNumeric ? "Numeric" : "String");
    }
}
