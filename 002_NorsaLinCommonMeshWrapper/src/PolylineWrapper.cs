using System;
using System.Runtime.ExceptionServices;

namespace NorsaLin.Common.MeshWrapper
{
  /// <summary>
  /// Wraps a native polyline plus four native vectors for x, y, z and break flags, and frees all
  /// five in CleanUp.
  /// </summary>
  internal class PolylineWrapper : IDisposable
  {
    protected unsafe CMeshDLL.tMeshPolyline* m_instance;
    protected unsafe DxVectorWrapper* m_x;
    protected unsafe DxVectorWrapper* m_y;
    protected unsafe DxVectorWrapper* m_z;
    protected unsafe DxUnsignedCharWrapper* m_isBreak;
    /// <summary>
    /// Takes ownership of the given native polyline, which CleanUp later destroys and deletes as a
    /// 72-byte block.
    /// </summary>
    internal unsafe PolylineWrapper(CMeshDLL.tMeshPolyline* instance)
    {
      this.m_instance = instance;
    }

    internal unsafe CMeshDLL.tMeshPolyline* Instance => this.m_instance;

    /// <summary>
    /// Each pointer is destroyed, deleted and then set to zero, so a second call from Dispose or
    /// the finalizer does nothing.
    /// </summary>
    protected unsafe void CleanUp()
    {
      if ((IntPtr)this.m_instance != IntPtr.Zero)
      {
        CMeshDLL.tMeshPolyline* instance = this.m_instance;
        if ((IntPtr)instance != IntPtr.Zero)
        {
          NativeMethods.DestroyMeshPolyline(instance);
          // The size passed to delete must match the native allocation: 72 bytes for the polyline,
          // 24 for each vector.
          NativeMethods.delete((void*)instance, 72UL);
        }
        this.m_instance = (CMeshDLL.tMeshPolyline*)IntPtr.Zero;
      }
      if ((IntPtr)this.m_x != IntPtr.Zero)
      {
        DxVectorWrapper* mX = this.m_x;
        if ((IntPtr)mX != IntPtr.Zero)
        {
          NativeMethods.DestroyDoubleVector(mX);
          NativeMethods.delete((void*)mX, 24UL);
        }
        this.m_x = (DxVectorWrapper*)IntPtr.Zero;
      }
      if ((IntPtr)this.m_y != IntPtr.Zero)
      {
        DxVectorWrapper* mY = this.m_y;
        if ((IntPtr)mY != IntPtr.Zero)
        {
          NativeMethods.DestroyDoubleVector(mY);
          NativeMethods.delete((void*)mY, 24UL);
        }
        this.m_y = (DxVectorWrapper*)IntPtr.Zero;
      }
      if ((IntPtr)this.m_z != IntPtr.Zero)
      {
        DxVectorWrapper* mZ = this.m_z;
        if ((IntPtr)mZ != IntPtr.Zero)
        {
          NativeMethods.DestroyDoubleVector(mZ);
          NativeMethods.delete((void*)mZ, 24UL);
        }
        this.m_z = (DxVectorWrapper*)IntPtr.Zero;
      }
      if ((IntPtr)this.m_isBreak != IntPtr.Zero)
      {
        DxUnsignedCharWrapper* mIsBreak = this.m_isBreak;
        if ((IntPtr)mIsBreak != IntPtr.Zero)
        {
          NativeMethods.DestroyByteVector(mIsBreak);
          NativeMethods.delete((void*)mIsBreak, 24UL);
        }
        this.m_isBreak = (DxUnsignedCharWrapper*)IntPtr.Zero;
      }
    }

    ~PolylineWrapper() => this.CleanUp();

    /// <summary>
    /// Reads the first int of the native polyline, so this must not be read after Dispose has
    /// zeroed the pointer.
    /// </summary>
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
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
      // Keeps this object reachable until the native memory has been released.
      GC.KeepAlive((object) this);
    }
  }
}
