// Stand-in for the native TriStore and its triangulations (see Module1.cs). A TriStore file is
// UTF-8 text, one item per line, tab-separated, led by a keyword:
//   attribute <name> <type> <precision> <format> [<default> [<unit> [<date format>]]]
//       a user attribute (type: a LanbedexObjectDescription.AttributeDefinitionType name; format:
//       an AttributeFormatType name; date format: the number of an mmutilities.DateTime kind)
//   triangulation <id> <name> [<colour> <accuracy> <DTM plane> <validation state> <volume>
//       <surface area> <plan silhouette area> <xmin> <xmax> <ymin> <ymax> <zmin> <zmax> <extents valid 0/1>]
//   point <x> <y> <z>  /  triangle <point> <point> <point>
//       of the triangulation above them
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SoldeTecNative;

internal sealed class TriAttributeValue
{
	public TriStore.CMMTriAttributeValue.Type Type;
	public double Number;
	public string Text;
}

internal sealed class TriAttributeDefinition
{
	public string Name;
	public LanbedexObjectDescription.AttributeDefinitionType Type;
	public int Precision;
	public LanbedexObjectDescription.AttributeFormatType Format;
	public TriAttributeValue Default = new TriAttributeValue();
	public string Unit;
	public int DateFormat;
}

internal sealed class TriangulationData
{
	public int Id;
	public string Name;
	public double[] Properties = new double[14];
	public List<double[]> Points = new List<double[]>();
	public List<int[]> Triangles = new List<int[]>();

	/// <summary>A copy; without geometry, its points and triangles are left out.</summary>
	public TriangulationData Copy(bool geometry) => new TriangulationData
	{
		Id = Id,
		Name = Name,
		Properties = (double[])Properties.Clone(),
		Points = geometry ? Points.Select(p => (double[])p.Clone()).ToList() : new List<double[]>(),
		Triangles = geometry ? Triangles.Select(t => (int[])t.Clone()).ToList() : new List<int[]>(),
	};
}

internal sealed class TriStoreData
{
	public string Path;
	public int References;
	public List<TriAttributeDefinition> Attributes = new List<TriAttributeDefinition>();
	public List<TriangulationData> Triangulations = new List<TriangulationData>();

	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	public static TriStoreData Load(string path)
	{
		if (!File.Exists(path))
		{
			throw new FileNotFoundException("TriStore not found.", path);
		}
		var store = new TriStoreData { Path = path };
		TriangulationData current = null;
		foreach (string line in File.ReadAllLines(path))
		{
			string[] p = line.Split('\t');
			string At(int i) => i < p.Length ? p[i] : "";
			switch (p[0])
			{
			case "attribute":
				var definition = new TriAttributeDefinition
				{
					Name = p[1],
					Type = Enum.Parse<LanbedexObjectDescription.AttributeDefinitionType>(p[2]),
					Precision = int.Parse(p[3], Inv),
					Format = Enum.Parse<LanbedexObjectDescription.AttributeFormatType>(p[4]),
					Unit = At(6).Length > 0 ? At(6) : null,
					DateFormat = At(7).Length > 0 ? int.Parse(At(7), Inv) : 0,
				};
				definition.Default = MakeValue(definition.Type, At(5));
				store.Attributes.Add(definition);
				break;
			case "triangulation":
				current = new TriangulationData { Id = int.Parse(p[1], Inv), Name = p[2] };
				for (int i = 3; i < p.Length && i < 17; i++)
				{
					current.Properties[i - 3] = double.Parse(p[i], Inv);
				}
				store.Triangulations.Add(current);
				break;
			case "point":
				current.Points.Add(p.Skip(1).Select(v => double.Parse(v, Inv)).ToArray());
				break;
			case "triangle":
				current.Triangles.Add(p.Skip(1).Select(v => int.Parse(v, Inv)).ToArray());
				break;
			}
		}
		return store;
	}

	public void Save()
	{
		var lines = new List<string>();
		foreach (TriAttributeDefinition a in Attributes)
		{
			string value = a.Default.Type == TriStore.CMMTriAttributeValue.Type.Number ? a.Default.Number.ToString(Inv) : a.Default.Text ?? "";
			lines.Add(string.Join("\t", "attribute", a.Name, a.Type, a.Precision.ToString(Inv), a.Format, value, a.Unit ?? "", a.DateFormat.ToString(Inv)));
		}
		foreach (TriangulationData t in Triangulations)
		{
			lines.Add(string.Join("\t", new[] { "triangulation", t.Id.ToString(Inv), t.Name }.Concat(t.Properties.Select(v => v.ToString(Inv)))));
			lines.AddRange(t.Points.Select(p => "point\t" + string.Join("\t", p.Select(v => v.ToString(Inv)))));
			lines.AddRange(t.Triangles.Select(x => "triangle\t" + string.Join("\t", x)));
		}
		File.WriteAllLines(Path, lines);
	}

	/// <summary>
	/// The value a text gives an attribute of the type: empty for no text, a number for numeric
	/// types (null when the text is not one), else text.
	/// </summary>
	public static TriAttributeValue MakeValue(LanbedexObjectDescription.AttributeDefinitionType type, string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return new TriAttributeValue();
		}
		if (type == LanbedexObjectDescription.AttributeDefinitionType.Text || type == LanbedexObjectDescription.AttributeDefinitionType.Boolean)
		{
			return new TriAttributeValue { Type = TriStore.CMMTriAttributeValue.Type.Text, Text = text };
		}
		return double.TryParse(text, NumberStyles.Float, Inv, out double number)
			? new TriAttributeValue { Type = TriStore.CMMTriAttributeValue.Type.Number, Number = number }
			: null;
	}
}
