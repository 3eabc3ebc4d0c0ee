using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace NorsaLin.Common.MeshWrapper
{
  /// <summary>
  /// Holds a native triangle mesh vector together with a managed list of mesh wrappers.
  /// </summary>
  internal class TriangleMeshesWrapper : IEnumerable<TriangleMeshWrapper>, IEnumerable, IDisposable
  {
    private List<TriangleMeshWrapper> m_list;
    protected unsafe CMeshDLL.tTriMeshVector* m_instance;
    internal unsafe CMeshDLL.tTriMeshVector* Instance => this.m_instance;

    protected unsafe void CleanUp()
    {
      // Only the native vector is released here; the mesh wrappers in the managed list are not
      // disposed.
      if ((IntPtr) this.m_instance == IntPtr.Zero)
        return;
      CMeshDLL.tTriMeshVector* instance = this.m_instance;
      if ((IntPtr) instance != IntPtr.Zero)
      {
        NativeMethods.DestroyTriMeshVector(instance);
        NativeMethods.delete((void*) instance, 16UL);
      }
      this.m_instance = (CMeshDLL.tTriMeshVector*) IntPtr.Zero;
    }

    public unsafe TriangleMeshesWrapper()
    {
      // Allocates 16 bytes for the native vector and frees them if the constructor throws.
      CMeshDLL.tTriMeshVector* instance1 = (CMeshDLL.tTriMeshVector*) NativeMethods.@new(16UL);
      bool instance2 = false;
      CMeshDLL.tTriMeshVector* tTriMeshVectorPtr1;
      try
      {
        if ((IntPtr) instance1 != IntPtr.Zero)
        {
          tTriMeshVectorPtr1 = NativeMethods.ConstructTriMeshVector(instance1);
          instance2 = true;
        }
        else
        {
          tTriMeshVectorPtr1 = (CMeshDLL.tTriMeshVector*) IntPtr.Zero;
          instance2 = true;
        }
      }
      finally
      {
        if (!instance2)
          NativeMethods.delete((void*) instance1, 16UL);
      }
      this.m_instance = tTriMeshVectorPtr1;
      this.m_list = new List<TriangleMeshWrapper>();
    }

    ~TriangleMeshesWrapper() => this.CleanUp();

    /// <summary>
    /// The count comes from the managed list, not from the native vector.
    /// </summary>
    public virtual int Count
    {
      get
      {
        int count = this.m_list.Count;
        GC.KeepAlive((object) this);
        return count;
      }
    }

    public TriangleMeshWrapper this[int index]
    {
      get
      {
        // A negative index or one equal to Count throws; with 3 meshes, only indices 0 to 2 are
        // valid.
        if (index >= 0 && index < this.m_list.Count)
        {
          TriangleMeshWrapper triangleMeshWrapper = this.m_list[index];
          GC.KeepAlive((object) this);
          return triangleMeshWrapper;
        }
        throw new ArgumentOutOfRangeException();
      }
    }

    public virtual IEnumerator GetEnumerator2()
    {
      IEnumerator enumerator = (IEnumerator) this.m_list.GetEnumerator();
      GC.KeepAlive((object) this);
      return enumerator;
    }

    /// <summary>
    /// The non-generic enumerator is forwarded to GetEnumerator2.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator2();

    public virtual IEnumerator<TriangleMeshWrapper> GetEnumerator()
    {
      IEnumerator<TriangleMeshWrapper> enumerator = (IEnumerator<TriangleMeshWrapper>) this.m_list.GetEnumerator();
      GC.KeepAlive((object) this);
      return enumerator;
    }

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
      GC.KeepAlive((object) this);
    }
  }
}
