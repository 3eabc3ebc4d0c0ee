/*
 * A plain settable record holding a name, an index and float Min, Max and Prec values, with no
 * logic.
 */
#nullable enable

namespace Lanbedex.Importers.MineSight.BlockModel;

public class MineSightBlockCodeItem
{
    public string Name { get; set; }
    public int Idx { get; set; }
    public float Min { get; set; }
    public float Max { get; set; }
    public float Prec { get; set; }
}
