/*
 * Copies host polylines into native memory. X, Y and Z coordinates and a per-point break flag go
 * into four native vectors, which then back one native polyline block. All polylines are
 * concatenated into the same vectors, and a break flag of 1 marks where each new polyline starts.
 * The wrapper owns all five native objects and frees them in CleanUp, polyline first. The
 * pointer-taking constructor adopts only a polyline block.
 */
using System;
using System.Runtime.ExceptionServices;

namespace NorsaLin.Common.MeshWrapper
{
  internal class PolylineWrapper : IDisposable
  {
    protected unsafe CMeshDLL.tMeshPolyline* m_instance;
    protected unsafe DxVectorWrapper* m_x;
    protected unsafe DxVectorWrapper* m_y;
    protected unsafe DxVectorWrapper* m_z;
    protected unsafe DxUnsignedCharWrapper* m_isBreak;
    internal unsafe PolylineWrapper(CMeshDLL.tMeshPolyline* instance)
    {
      this.m_instance = instance;
    }

    /// <summary>
    /// Copies the host's polylines into native vectors and one native polyline block: the first
    /// point of each polyline is flagged as a break, and a closed polyline repeats its first point
    /// at its end.
    /// </summary>
    public unsafe PolylineWrapper(IMeshWrapperPolylines polylines)
    {
      this.m_x = NativeMethods.ConstructDoubleVector((DxVectorWrapper*)NativeMethods.@new(24UL));
      this.m_y = NativeMethods.ConstructDoubleVector((DxVectorWrapper*)NativeMethods.@new(24UL));
      this.m_z = NativeMethods.ConstructDoubleVector((DxVectorWrapper*)NativeMethods.@new(24UL));
      this.m_isBreak = NativeMethods.ConstructByteVector((DxUnsignedCharWrapper*)NativeMethods.@new(24UL));
      for (int index = 0; index < polylines.Count; index++)
      {
        int count = polylines.get_PointCount(index);
        // Index of the last point to emit. For a closed polyline of 4 points, last is 4, so points
        // 0, 1, 2, 3, 0 are pushed; an open one stops at 3. An empty polyline gives -1 and is
        // skipped, which also avoids the modulo by zero below.
        int last = count > 0 && polylines.get_Closed(index) ? count : count - 1;
        for (int point = 0; point <= last; point++)
        {
          // Wraps the extra closing iteration back to the first point.
          int pointIndex = point % count;
          NativeMethods.PushBack(this.m_x, polylines.get_X(index, pointIndex));
          NativeMethods.PushBack(this.m_y, polylines.get_Y(index, pointIndex));
          NativeMethods.PushBack(this.m_z, polylines[index, pointIndex]);
          NativeMethods.PushBack(this.m_isBreak, point == 0 ? (byte)1 : (byte)0);
        }
      }
      this.m_instance = NativeMethods.ConstructMeshPolyline((CMeshDLL.tMeshPolyline*)NativeMethods.@new(72UL), this.m_x, this.m_y, this.m_z, this.m_isBreak);
      GC.KeepAlive(this);
    }

    internal unsafe CMeshDLL.tMeshPolyline* Instance => this.m_instance;

    protected unsafe void CleanUp()
    {
      // The polyline block is destroyed before the vectors it was constructed from.
      if (this.m_instance != null)
      {
        CMeshDLL.tMeshPolyline* instance = this.m_instance;
        if (instance != null)
        {
          NativeMethods.DestroyMeshPolyline(instance);
          NativeMethods.delete(instance, 72UL);
        }
        this.m_instance = null;
      }
      // The vector pointers stay null for a wrapper built from an existing polyline pointer, so in
      // that case only the polyline block is freed.
      if (this.m_x != null)
      {
        DxVectorWrapper* mX = this.m_x;
        if (mX != null)
        {
          NativeMethods.DestroyDoubleVector(mX);
          NativeMethods.delete(mX, 24UL);
        }
        this.m_x = null;
      }
      if (this.m_y != null)
      {
        DxVectorWrapper* mY = this.m_y;
        if (mY != null)
        {
          NativeMethods.DestroyDoubleVector(mY);
          NativeMethods.delete(mY, 24UL);
        }
        this.m_y = null;
      }
      if (this.m_z != null)
      {
        DxVectorWrapper* mZ = this.m_z;
        if (mZ != null)
        {
          NativeMethods.DestroyDoubleVector(mZ);
          NativeMethods.delete(mZ, 24UL);
        }
        this.m_z = null;
      }
      if (this.m_isBreak != null)
      {
        DxUnsignedCharWrapper* mIsBreak = this.m_isBreak;
        if (mIsBreak != null)
        {
          NativeMethods.DestroyByteVector(mIsBreak);
          NativeMethods.delete(mIsBreak, 24UL);
        }
        this.m_isBreak = null;
      }
    }

    ~PolylineWrapper() => this.CleanUp();

    public unsafe int PointCount => *(int*)this.m_instance;

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.CleanUp();
      }
      else
      {
        this.CleanUp();
      }
    }

    public void Dispose()
    {
      // CleanUp nulls each pointer it frees, so a second Dispose call does nothing.
      this.Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }
}
