/*
 * Wraps the field definitions of a SoldeTec block model as importer columns and exposes the
 * model's extents and rotation. LanbedexBlockProperties builds one LanbedexColumn per field, in
 * the order GetStructure returns them, and uses LanbedexAttributeFactory to pick each attribute's
 * type.
 */
using SoldeTec;
using Lanbedex.Importers.Common.BlockModel;
using Lanbedex.Importers.Common.Geometry;
using Lanbedex.Importers.Common.Misc;
using Lanbedex.Importers.Lanbedex.Common;

namespace Lanbedex.Importers.Lanbedex.BlockModel;

/// <summary>
/// ColumnIndex is the field ID from the model, not the column's position in Columns, so readers
/// that need the position must track it themselves.
/// </summary>
public sealed class LanbedexColumn : IBlockColumn
{
	internal LanbedexColumn(LanbedexAttribute attribute)
	{
		Attribute = attribute;
	}

	internal LanbedexAttribute Attribute { get; }
	public string ColumnName => Attribute.Name;
	public int ColumnIndex => Attribute.Index;
	public Type ColumnType => Attribute.Type;
	/// <summary>
	/// True for every NumericLanbedexAttribute&lt;T&gt;, since all of them derive from this
	/// non-generic base.
	/// </summary>
	public bool IsNumeric => Attribute is NumericLanbedexAttribute;
	public bool IsString => Attribute is StringLanbedexAttribute;
	public bool IsBoolean => Attribute is BoolLanbedexAttribute;

	public override string ToString() => $"{ColumnName}: Position {ColumnIndex}, Type '{ColumnType}'";
}

public class LanbedexBlockProperties
{
    private SoldeTec.BlockModel _blockModel;

    internal LanbedexBlockProperties(SoldeTec.BlockModel blockModel)
    {
        Columns = GenerateFieldDefinitions(blockModel).Select(attr => new LanbedexColumn(attr)).ToList();

        // Extents are copied into Vertex3D once here. The rotation properties below read the model
        // on each access.
        ExtentsMin = new Vertex3D(blockModel.ExtentsMin.X, blockModel.ExtentsMin.Y, blockModel.ExtentsMin.Z);
        ExtentsMax = new Vertex3D(blockModel.ExtentsMax.X, blockModel.ExtentsMax.Y, blockModel.ExtentsMax.Z);
        _blockModel = blockModel;
    }

    public Vertex3D ExtentsMin { get; }
    public Vertex3D ExtentsMax { get; }
    public double RotationX => _blockModel.RotationDefinition.RotationXDeg;
    public double RotationY => _blockModel.RotationDefinition.RotationYDeg;
    public double RotationZ => _blockModel.RotationDefinition.RotationZDeg;

    private IReadOnlyList<LanbedexAttribute> GenerateFieldDefinitions(SoldeTec.BlockModel blockModel)
    {
        List<LanbedexAttribute> mmBlockTypes = new List<LanbedexAttribute>();
        foreach(var mmField in blockModel.GetStructure())
        {
            mmBlockTypes.Add(LanbedexAttributeFactory.GenerateAttribute(mmField.FieldType, mmField.FieldName, mmField.ID, mmField.Precision));
        }
        return mmBlockTypes;
    }

    public IReadOnlyList<LanbedexColumn> Columns { get; }
}
