// Stand-in for the native DbText table (see Module1.cs). A table file is UTF-8 text, one item per
// line, tab-separated, led by a keyword:
//   field <name> <type> <width> <precision> [<unit>]   one per field, in order (type: a
//                                                       LanbedexObjectDescription.AttributeDefinitionType name)
//   record <value> <value> ...                         one per record, a value per field
//   <other keyword> <value> ...                        a property of the table (block models keep
//                                                       origin, rotation and extents so)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SoldeTecNative;

internal sealed class DbTextField
{
	public string Name;
	public int Type;
	public int Width;
	public int Precision;
	public int Offset;
	public int Index;
	public string Unit;
}

internal sealed class DbTextStructure
{
	public List<DbTextField> Fields = new List<DbTextField>();
}

internal sealed class DbTextTable
{
	public string Path;
	public bool IsOpen;
	public bool Dirty;
	public DbTextStructure Structure = new DbTextStructure();
	public List<string[]> Records = new List<string[]>();
	public List<string[]> Properties = new List<string[]>();
	public int Position;
	public string[] Current;

	public bool Open(string path)
	{
		Close();
		Structure = new DbTextStructure();
		Records.Clear();
		Properties.Clear();
		Position = 0;
		if (!File.Exists(path))
		{
			return false;
		}
		int offset = 0;
		foreach (string line in File.ReadAllLines(path))
		{
			string[] parts = line.Split('\t');
			if (parts[0] == "field")
			{
				var field = new DbTextField
				{
					Name = parts[1],
					Type = (int)Enum.Parse<LanbedexObjectDescription.AttributeDefinitionType>(parts[2]),
					Width = int.Parse(parts[3], CultureInfo.InvariantCulture),
					Precision = int.Parse(parts[4], CultureInfo.InvariantCulture),
					Unit = parts.Length > 5 && parts[5].Length > 0 ? parts[5] : null,
					Offset = offset,
					Index = Structure.Fields.Count,
				};
				offset += field.Width;
				Structure.Fields.Add(field);
			}
			else if (parts[0] == "record")
			{
				string[] values = new string[Structure.Fields.Count];
				for (int i = 0; i < values.Length; i++)
				{
					values[i] = i + 1 < parts.Length ? parts[i + 1] : "";
				}
				Records.Add(values);
			}
			else if (parts[0].Length > 0)
			{
				Properties.Add(parts);
			}
		}
		Path = path;
		IsOpen = true;
		return true;
	}

	public bool Save()
	{
		if (!IsOpen)
		{
			return false;
		}
		var lines = Properties.Select(p => string.Join("\t", p)).ToList();
		foreach (DbTextField f in Structure.Fields)
		{
			lines.Add(string.Join("\t", "field", f.Name, ((LanbedexObjectDescription.AttributeDefinitionType)f.Type).ToString(),
				f.Width.ToString(CultureInfo.InvariantCulture), f.Precision.ToString(CultureInfo.InvariantCulture), f.Unit ?? ""));
		}
		lines.AddRange(Records.Select(r => "record\t" + string.Join("\t", r)));
		File.WriteAllLines(Path, lines);
		Dirty = false;
		return true;
	}

	public bool Close()
	{
		if (!IsOpen)
		{
			return false;
		}
		bool saved = !Dirty || Save();
		IsOpen = false;
		Current = null;
		return saved;
	}

	public bool Load(int index)
	{
		Current = IsOpen && index >= 0 && index < Records.Count ? Records[index] : null;
		if (Current != null)
		{
			Position = index;
		}
		return Current != null;
	}

	public bool Add()
	{
		if (!IsOpen)
		{
			return false;
		}
		Current = Enumerable.Repeat("", Structure.Fields.Count).ToArray();
		Records.Add(Current);
		Position = Records.Count - 1;
		Dirty = true;
		return true;
	}

	public string GetValue(int field)
	{
		CheckField(field);
		return Current == null ? "" : Current[field];
	}

	public void SetValue(int field, IFormattable value)
	{
		CheckField(field);
		if (Current != null)
		{
			Current[field] = value.ToString(null, CultureInfo.InvariantCulture);
			Dirty = true;
		}
	}

	public double[] GetProperty(string key)
	{
		string[] p = Properties.FirstOrDefault(x => x[0] == key);
		return p?.Skip(1).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
	}

	void CheckField(int field)
	{
		if (field < 0 || field >= Structure.Fields.Count)
		{
			throw new ArgumentOutOfRangeException(nameof(field), field, "no such field");
		}
	}
}
