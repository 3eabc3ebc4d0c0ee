// Stand-in for the native mesh kernel's surface creation: a Delaunay triangulation of the
// polylines' points, constrained by their segments, through NetTopologySuite; triangulated in
// plan view (x, y), each point keeping its z. With a boundary given, only triangles inside its
// closed polylines stay.
using System.Collections.Generic;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;

internal static unsafe partial class NativeMethods
{
    internal static int SurfaceCreate(CMeshDLL.tDelaunayOptions* options, CMeshDLL.tMeshPolyline* polylines, CMeshDLL.tMeshTri* result, CMeshDLL.tMeshPolyline* boundary)
    {
        if (polylines == null || polylines->PointCount < 3)
            return InvalidInput;
        var factory = new GeometryFactory();
        List<Coordinate[]> lines = Split(polylines);
        var sites = new List<Coordinate>();
        var constraints = new List<LineString>();
        foreach (Coordinate[] line in lines)
        {
            sites.AddRange(line);
            if (line.Length > 1)
                constraints.Add(factory.CreateLineString(line));
        }
        var inside = new List<Polygon>();
        if (boundary != null)
            foreach (Coordinate[] line in Split(boundary))
                if (line.Length > 3 && line[0].Equals2D(line[^1]))
                    inside.Add(factory.CreatePolygon(line));
        if (boundary != null && inside.Count == 0)
            return InvalidInput;

        Geometry triangles;
        try
        {
            var builder = new ConformingDelaunayTriangulationBuilder();
            builder.SetSites(factory.CreateMultiPointFromCoords(sites.ToArray()));
            builder.Constraints = factory.CreateMultiLineString(constraints.ToArray());
            triangles = builder.GetTriangles(factory);
        }
        catch (System.Exception)
        {
            return GeneralFailure;
        }

        var zAt = new Dictionary<(double, double), double>();
        foreach (Coordinate c in sites)
            zAt.TryAdd((c.X, c.Y), c.Z);
        var points = new List<(double X, double Y, double Z)>();
        var index = new Dictionary<(double, double), int>();
        var corners = new List<int>();
        for (int t = 0; t < triangles.NumGeometries; t++)
        {
            var triangle = (Polygon)triangles.GetGeometryN(t);
            if (inside.Count > 0 && !inside.Exists(p => p.Contains(triangle.Centroid)))
                continue;
            Coordinate[] ring = triangle.ExteriorRing.Coordinates;
            if (!Orientation.IsCCW(ring))
                System.Array.Reverse(ring);
            for (int k = 0; k < 3; k++)
            {
                var xy = (ring[k].X, ring[k].Y);
                if (!index.TryGetValue(xy, out int i))
                {
                    index.Add(xy, i = points.Count);
                    points.Add((xy.X, xy.Y, zAt.TryGetValue(xy, out double z) ? z : ZOnConstraint(ring[k], lines)));
                }
                corners.Add(i);
            }
        }
        if (corners.Count == 0)
            return InvalidInput;
        SetMesh(result, points, corners);
        return Ok;
    }

    /// <summary>The polylines of a block, each as its points in order.</summary>
    private static List<Coordinate[]> Split(CMeshDLL.tMeshPolyline* polylines)
    {
        var lines = new List<Coordinate[]>();
        var line = new List<Coordinate>();
        for (int i = 0; i < polylines->PointCount; i++)
        {
            if (polylines->IsBreak[i] != 0 && line.Count > 0)
            {
                lines.Add(line.ToArray());
                line.Clear();
            }
            line.Add(new CoordinateZ(polylines->X[i], polylines->Y[i], polylines->Z[i]));
        }
        if (line.Count > 0)
            lines.Add(line.ToArray());
        return lines;
    }

    /// <summary>The z of a point the triangulation added on a constraint, from the segment it splits.</summary>
    private static double ZOnConstraint(Coordinate p, List<Coordinate[]> lines)
    {
        double best = double.MaxValue, z = double.NaN;
        foreach (Coordinate[] line in lines)
            for (int i = 1; i < line.Length; i++)
            {
                var segment = new LineSegment(line[i - 1], line[i]);
                double d = segment.Distance(p);
                if (d < best)
                {
                    double f = segment.ProjectionFactor(p);
                    best = d;
                    z = line[i - 1].Z + f * (line[i].Z - line[i - 1].Z);
                }
            }
        return z;
    }
}
