/*
 * Reads one vertex or one triangle of the native triangulation by index into a managed value.
 */
using System;

namespace SoldeTec;

public partial class TriangulationWrapper
{
	public unsafe TriStorePoint GetPoint(int nPtId)
	{
		double x, y, z;
		Module1.TriangulationGetVertex(m_instance, nPtId, &x, &y, &z);
		// Keeps this wrapper reachable until the native call has returned, so it cannot be
		// collected while m_instance is in use.
		GC.KeepAlive(this);
		return new TriStorePoint(x, y, z);
	}

	public unsafe TriStoreTriangle GetTriangle(int nTriId)
	{
		int one, two, three;
		Module1.TriangulationGetTriangle(m_instance, nTriId, &one, &two, &three);
		GC.KeepAlive(this);
		return new TriStoreTriangle(one, two, three);
	}
}
