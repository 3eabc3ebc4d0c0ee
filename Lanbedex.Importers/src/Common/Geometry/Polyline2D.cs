/*
 * Wraps its own list copy of 2D points. The line counts as closed when it has at least three
 * points and the first point equals the last by struct equality, which compares Tag as well.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lanbedex.Importers.Common.Geometry
{
    public class Polyline2D
    {
        public Polyline2D(params Vertex2D[] vs) => Points = vs.ToList();
        public Polyline2D(IEnumerable<Vertex2D> vs) => Points = vs.ToList();
        public IReadOnlyList<Vertex2D> Points { get; }
        public bool IsClosed { get { return Points.Count > 2 && Points.First().Equals(Points.Last()); } }
    }
}
