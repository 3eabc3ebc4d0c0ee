/*
 * Holds one block schema read from a JSON object. Every key is optional. Missing text and flags
 * fall back to null or false. The three dimensions are set only as a group, and each corner or
 * size vertex becomes Vertex3D.Invalid when any coordinate is missing or NaN. The parameterless
 * constructor leaves all values at their defaults for code that sets properties directly.
 */
using Lanbedex.Importers.Common.Geometry;
using Lanbedex.Importers.Vulcan.Common;
using Newtonsoft.Json.Linq;
using System;

namespace Lanbedex.Importers.Vulcan.BlockModel;

internal class VulcanBlockSchema {
    internal VulcanBlockSchema(JObject schemaObject) {
        // A key that is present but cannot be converted throws from the converter instead of
        // falling back to the default.
        Description = schemaObject.TryConvertValue("description", Convert.ToString, out string? desc) ? desc : null;
        Original = schemaObject.TryConvertValue("original", Convert.ToBoolean, out bool orig) ? orig : false;
        Valid = schemaObject.TryConvertValue("valid", Convert.ToBoolean, out bool valid) ? valid : false;
        // Short-circuits in order, so if dim_x and dim_y exist but dim_z is missing, all three
        // dimensions stay 0.
        if (schemaObject.TryConvertValue("dim_x", Convert.ToInt32, out int dimX)
            && schemaObject.TryConvertValue("dim_y", Convert.ToInt32, out int dimY)
            && schemaObject.TryConvertValue("dim_z", Convert.ToInt32, out int dimZ)) {
            DimX = dimX;
            DimY = dimY;
            DimZ = dimZ;
        }
        // The vertex is built only when all three coordinates exist and none is NaN.
        Lower = schemaObject.TryGetVertex("lower_x", "lower_y", "lower_z", out Vertex3D low) ? low : Vertex3D.Invalid;
        Upper = schemaObject.TryGetVertex("upper_x", "upper_y", "upper_z", out Vertex3D upp) ? upp : Vertex3D.Invalid;
        MaxSize = schemaObject.TryGetVertex("max_size_x", "max_size_y", "max_size_z", out Vertex3D maxSize) ? maxSize : Vertex3D.Invalid;
        MinSize = schemaObject.TryGetVertex("min_size_x", "min_size_y", "min_size_z", out Vertex3D minSize) ? minSize : Vertex3D.Invalid;
    }

    internal VulcanBlockSchema() { }

    public string? Description { get; internal set; }
    public int DimX { get; internal set; }
    public int DimY { get; internal set; }
    public int DimZ { get; internal set; }
    public Vertex3D Lower { get; internal set; }
    public Vertex3D Upper { get; internal set; }
    public Vertex3D MinSize { get; internal set; }
    public Vertex3D MaxSize { get; internal set; }
    /// <summary>
    /// The JSON constructor never sets BlockDimX, BlockDimY or BlockDimZ, so they remain 0 unless
    /// they are assigned elsewhere.
    /// </summary>
    public int BlockDimX { get; internal set; }
    public int BlockDimY { get; internal set; }
    public int BlockDimZ { get; internal set; }
    public bool Original { get; internal set; }
    public bool Valid { get; internal set; }

    public override string ToString() => Description ?? "";
}
