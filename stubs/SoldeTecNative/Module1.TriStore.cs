// Stand-in for the native TriStore, triangulation and attribute functions (see Module1.cs). Each
// does what its wrapper callers use it for.
using System;
using System.Collections.Generic;
using System.Linq;
using SoldeTecNative;
using TriStore;

internal static unsafe partial class Module1
{
	// Indices of a triangulation's properties.
	const int Colour = 0, Accuracy = 1, DtmPlane = 2, State = 3, Volume = 4, Area = 5, Silhouette = 6, Extents = 7, ExtentsValid = 13;

	static TriangulationData Tri(Triangulation* triangulation) => Get<TriangulationData>(triangulation);

	static TriStoreData Store(CMMTristore* store) => Get<TriStoreData>(store);

	static T At<T>(List<T> list, int index, string what)
	{
		if (index < 0 || index >= list.Count)
		{
			throw new ArgumentOutOfRangeException(nameof(index), index, "no such " + what);
		}
		return list[index];
	}

	// The store and the handles that share it.

	/// <summary>Reads a TriStore file into a new store block; throws when the file is not there.</summary>
	public static CMMTristore* TriStoreOpen(string path)
	{
		TriStoreData data = TriStoreData.Load(path);
		CMMTristore* store = (CMMTristore*)@new(8ul);
		Attach(store, data);
		return store;
	}

	public static void TriStoreSave(CMMTristore* store) => Store(store).Save();

	/// <summary>Points the handle at the store, which it then shares.</summary>
	public static void NativeHandleInit(std.NativeHandleData* handle, CMMTristore* store)
	{
		*(CMMTristore**)handle = store;
		if (store != null)
		{
			Store(store).References++;
		}
	}

	/// <summary>Drops the handle's share; the last share frees the store.</summary>
	public static void NativeHandleReset(std.NativeHandleData* handle)
	{
		CMMTristore* store = *(CMMTristore**)handle;
		*(CMMTristore**)handle = null;
		if (store != null && --Store(store).References == 0)
		{
			Detach(store);
			delete(store, 8ul);
		}
	}

	/// <summary>Copies the named (or, with a null name, the numbered) triangulation into the block; false when there is none.</summary>
	public static bool TriStoreLoadTriangulation(CMMTristore* store, string name, int id, bool geometry, Triangulation* triangulation)
	{
		TriangulationData found = Store(store).Triangulations.FirstOrDefault(t => name != null ? t.Name == name : t.Id == id);
		if (found != null)
		{
			Detach(triangulation);
			Attach(triangulation, found.Copy(geometry));
		}
		return found != null;
	}

	/// <summary>Declares a user attribute; false when the name is taken or the default does not fit the type.</summary>
	public static bool TriStoreAddAttribute(CMMTristore* store, string name, LanbedexObjectDescription.AttributeDefinitionType type, int precision,
		LanbedexObjectDescription.AttributeFormatType format, string defaultValue)
	{
		TriStoreData data = Store(store);
		TriAttributeValue value = TriStoreData.MakeValue(type, defaultValue);
		if (value == null || data.Attributes.Any(a => a.Name == name))
		{
			return false;
		}
		data.Attributes.Add(new TriAttributeDefinition { Name = name, Type = type, Precision = precision, Format = format, Default = value });
		return true;
	}

	/// <summary>Points the attribute block at the named user attribute; false when there is none.</summary>
	public static bool TriStoreGetAttribute(CMMTristore* store, string name, CMMTriAttribute* attribute)
	{
		TriAttributeDefinition found = Store(store).Attributes.FirstOrDefault(a => a.Name == name);
		if (found != null)
		{
			Attach(attribute, found);
		}
		return found != null;
	}

	// Triangulations.

	/// <summary>Sets up an empty triangulation in the block.</summary>
	public static Triangulation* TriangulationConstruct(Triangulation* block, void* source)
	{
		Attach(block, new TriangulationData());
		return block;
	}

	public static void TriangulationRelease(Triangulation* triangulation) => Detach(triangulation);

	public static void TriangulationSetColour(Triangulation* t, uint colour) => Tri(t).Properties[Colour] = colour;

	public static uint TriangulationGetColour(Triangulation* t) => (uint)Tri(t).Properties[Colour];

	public static void TriangulationSetAccuracy(Triangulation* t, int accuracy) => Tri(t).Properties[Accuracy] = accuracy;

	public static int TriangulationGetAccuracy(Triangulation* t) => (int)Tri(t).Properties[Accuracy];

	public static void TriangulationSetDtmPlane(Triangulation* t, int plane) => Tri(t).Properties[DtmPlane] = plane;

	public static int TriangulationGetDtmPlane(Triangulation* t) => (int)Tri(t).Properties[DtmPlane];

	public static void TriangulationSetValidationState(Triangulation* t, EMmTriangulationValidationState state) => Tri(t).Properties[State] = (int)state;

	/// <summary>Adds the state's flags to those set.</summary>
	public static void TriangulationAddValidationState(Triangulation* t, EMmTriangulationValidationState state) =>
		Tri(t).Properties[State] = (int)Tri(t).Properties[State] | (int)state;

	public static EMmTriangulationValidationState TriangulationGetValidationState(Triangulation* t) => (EMmTriangulationValidationState)(int)Tri(t).Properties[State];

	public static void TriangulationSetVolumeAndSurfaceArea(Triangulation* t, double volume, double area)
	{
		Tri(t).Properties[Volume] = volume;
		Tri(t).Properties[Area] = area;
	}

	public static double TriangulationGetVolume(Triangulation* t) => Tri(t).Properties[Volume];

	public static double TriangulationGetSurfaceArea(Triangulation* t) => Tri(t).Properties[Area];

	public static void TriangulationSetSilhouetteArea(Triangulation* t, double area) => Tri(t).Properties[Silhouette] = area;

	public static double TriangulationGetSilhouetteArea(Triangulation* t) => Tri(t).Properties[Silhouette];

	public static void TriangulationSetBounds(Triangulation* t, double xMin, double xMax, double yMin, double yMax, double zMin, double zMax) =>
		new[] { xMin, xMax, yMin, yMax, zMin, zMax }.CopyTo(Tri(t).Properties, Extents);

	public static void TriangulationSetExtentsValid(Triangulation* t, bool valid) => Tri(t).Properties[ExtentsValid] = valid ? 1 : 0;

	public static int TriangulationGetPointCount(Triangulation* t) => Tri(t).Points.Count;

	/// <summary>Adds a point; returns its id.</summary>
	public static int TriangulationAddVertex(Triangulation* t, double x, double y, double z)
	{
		Tri(t).Points.Add(new[] { x, y, z });
		return Tri(t).Points.Count - 1;
	}

	public static void TriangulationGetVertex(Triangulation* t, int id, double* x, double* y, double* z)
	{
		double[] p = At(Tri(t).Points, id, "point");
		(*x, *y, *z) = (p[0], p[1], p[2]);
	}

	public static void TriangulationSetVertex(Triangulation* t, int id, double x, double y, double z)
	{
		At(Tri(t).Points, id, "point");
		Tri(t).Points[id] = new[] { x, y, z };
	}

	public static void TriangulationInsertVertex(Triangulation* t, int id, double x, double y, double z) => Tri(t).Points.Insert(id, new[] { x, y, z });

	public static void TriangulationDeleteVertex(Triangulation* t, int id)
	{
		At(Tri(t).Points, id, "point");
		Tri(t).Points.RemoveAt(id);
	}

	/// <summary>Makes room for the points; resizing also sets the count, padding with points at the origin.</summary>
	public static void TriangulationReservePoints(Triangulation* t, int count, bool resize) => Reserve(Tri(t).Points, count, resize, () => new double[3]);

	public static int TriangulationGetTriangleCount(Triangulation* t) => Tri(t).Triangles.Count;

	public static int TriangulationAddTriangle(Triangulation* t, int p0, int p1, int p2)
	{
		Tri(t).Triangles.Add(new[] { p0, p1, p2 });
		return Tri(t).Triangles.Count - 1;
	}

	public static void TriangulationGetTriangle(Triangulation* t, int id, int* p0, int* p1, int* p2)
	{
		int[] tri = At(Tri(t).Triangles, id, "triangle");
		(*p0, *p1, *p2) = (tri[0], tri[1], tri[2]);
	}

	public static void TriangulationModifyTriangle(Triangulation* t, int id, int p0, int p1, int p2)
	{
		At(Tri(t).Triangles, id, "triangle");
		Tri(t).Triangles[id] = new[] { p0, p1, p2 };
	}

	public static void TriangulationInsertTriangle(Triangulation* t, int id, int p0, int p1, int p2) => Tri(t).Triangles.Insert(id, new[] { p0, p1, p2 });

	public static void TriangulationDeleteTriangle(Triangulation* t, int id)
	{
		At(Tri(t).Triangles, id, "triangle");
		Tri(t).Triangles.RemoveAt(id);
	}

	/// <summary>Makes room for the triangles; resizing also sets the count, padding with triangles on point 0.</summary>
	public static void TriangulationReserveTriangles(Triangulation* t, int count, bool resize) => Reserve(Tri(t).Triangles, count, resize, () => new int[3]);

	static void Reserve<T>(List<T> list, int count, bool resize, Func<T> blank)
	{
		list.Capacity = Math.Max(list.Capacity, count);
		if (resize)
		{
			if (list.Count > count)
			{
				list.RemoveRange(count, list.Count - count);
			}
			while (list.Count < count)
			{
				list.Add(blank());
			}
		}
	}

	public static void TriangulationStructureDestroy(CTriangulationStructure* structure) => Detach(structure);

	public static void TriangulationStructureRelease(CTriangulationStructure* structure) => Detach(structure);

	public static void TriangulationAttributeRelease(CTriangulationAttribute* attribute) => Detach(attribute);

	// User attributes, their definitions and values.

	public static void AttributeRelease(CMMTriAttribute* attribute) => Detach(attribute);

	/// <summary>Points the definition block at the attribute's definition.</summary>
	public static void AttributeGetDefinition(CMMTriAttribute* attribute, CMMTriAttributeDefinition* definition) =>
		Attach(definition, Get<TriAttributeDefinition>(attribute));

	public static void AttributeDefinitionRelease(CMMTriAttributeDefinition* definition) => Detach(definition);

	static TriAttributeDefinition Definition(CMMTriAttributeDefinition* definition) => Get<TriAttributeDefinition>(definition);

	public static uint AttributeDefinitionGetPrecision(CMMTriAttributeDefinition* d) => (uint)Definition(d).Precision;

	public static LanbedexObjectDescription.AttributeFormatType AttributeDefinitionGetFormat(CMMTriAttributeDefinition* d) => Definition(d).Format;

	public static LanbedexObjectDescription.AttributeDefinitionType AttributeDefinitionGetType(CMMTriAttributeDefinition* d) => Definition(d).Type;

	public static int AttributeDefinitionGetDateFormat(CMMTriAttributeDefinition* d) => Definition(d).DateFormat;

	public static string AttributeDefinitionGetUnit(CMMTriAttributeDefinition* d) => Definition(d).Unit;

	/// <summary>Points the value block at the definition's default value.</summary>
	public static void AttributeDefinitionGetDefault(CMMTriAttributeDefinition* d, CMMTriAttributeValue* value) => Attach(value, Definition(d).Default);

	static TriAttributeValue Value(CMMTriAttributeValue* value) => Get<TriAttributeValue>(value);

	public static void AttributeValueDestroy(CMMTriAttributeValue* value) => Detach(value);

	public static CMMTriAttributeValue.Type AttributeValueGetType(CMMTriAttributeValue* value) => Value(value).Type;

	public static bool AttributeValueIsNull(CMMTriAttributeValue* value) => Value(value).Type == CMMTriAttributeValue.Type.Empty;

	/// <summary>Whether the value is set.</summary>
	public static bool AttributeValueIsSet(CMMTriAttributeValue* value) => Value(value).Type != CMMTriAttributeValue.Type.Empty;

	/// <summary>The number; NaN for a text or empty value.</summary>
	public static double AttributeValueGetDouble(CMMTriAttributeValue* value) =>
		Value(value).Type == CMMTriAttributeValue.Type.Number ? Value(value).Number : double.NaN;

	/// <summary>The text, or the number in invariant form; null for an empty value.</summary>
	public static string AttributeValueGetString(CMMTriAttributeValue* value) =>
		Value(value).Type == CMMTriAttributeValue.Type.Number ? Value(value).Number.ToString(System.Globalization.CultureInfo.InvariantCulture) : Value(value).Text;

	// Blocks of the interop helpers.

	public static void ReleaseMemoryBlock(void* block) => System.Runtime.InteropServices.NativeMemory.Free(block);

	public static void NativeBlockRelease(NativeBlock* block) => Detach(block);
}
