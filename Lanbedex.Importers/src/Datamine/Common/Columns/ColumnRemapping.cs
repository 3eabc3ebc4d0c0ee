namespace Lanbedex.Importers.Datamine.Common.Columns;

/// <summary>
/// Represents a column remapping from a reader column name to a datamine-exported column name (e.g. SG to DENSITY).
/// </summary>
public sealed class ColumnRemapping
{
    /// <summary>
    /// Names start out identical, and RemappedName is changed afterwards.
    /// </summary>
    internal ColumnRemapping(string originalName)
    {
        OriginalName = originalName;
        RemappedName = originalName;
    }
    public string OriginalName { get; }
    public string RemappedName { get; set; }
}
