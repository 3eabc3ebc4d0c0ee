/*
 * Two kinds of result, where Numeric is zero and therefore the default.
 */
namespace Lanbedex.Importers.Surpac.BlockModel.CalculatedExpression;
public enum SurpacResultType
{
    Numeric, 
    String
}
