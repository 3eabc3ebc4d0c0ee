namespace Lanbedex.Importers.Common.Misc;

/// <summary>
/// Encapsulates a nice file extension with wildcard e.g .csv|*.csv|archive files|*.zip|gzip files|*.gz
/// 
/// Tells windows user can open csv files and archive files by default
/// </summary>
public struct FileFilter
{
    public FileFilter(string description, string filter)
    {
        Description = description;
        Filter = filter;
    }

    public string Description { get; }
    public string Filter { get; }

    /// <summary>
    /// The result is the text "description|pattern" that file dialog filters take; patterns for
    /// several filters are joined by further pipes.
    /// </summary>
    public string FileDialogFilter => Description + "|" + Filter;
}
