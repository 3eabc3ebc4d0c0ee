/*
 * Wraps its own list copy of 3D points. The line counts as closed when it has at least three
 * points and the first point equals the last by struct equality, which compares Tag as well.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lanbedex.Importers.Common.Geometry
{
    public class Polyline3D
    {
        public Polyline3D(params Vertex3D[] vs) => Points = vs.ToList();
        public Polyline3D(IEnumerable<Vertex3D> vs) => Points = vs.ToList();
        public IReadOnlyList<Vertex3D> Points { get; }
        public bool IsClosed { get { return Points.Count > 2 && Points.First().Equals(Points.Last()); } }
    }
}
