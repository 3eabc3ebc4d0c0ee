/*
 * Pairs a 16-byte native triangle-mesh vector with a managed list of mesh wrappers. Count, the
 * indexer and both enumerators read only the managed list. CleanUp destroys and frees only the
 * native vector and does not dispose the listed wrappers. Native code reaches the vector through
 * Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace NorsaLin.Common.MeshWrapper
{
  internal class TriangleMeshesWrapper : IEnumerable<TriangleMeshWrapper>, IEnumerable, IDisposable
  {
    private List<TriangleMeshWrapper> m_list;
    protected unsafe CMeshDLL.tTriMeshVector* m_instance;
    internal unsafe CMeshDLL.tTriMeshVector* Instance => this.m_instance;

    protected unsafe void CleanUp()
    {
      if (this.m_instance == null)
        return;
      CMeshDLL.tTriMeshVector* instance = this.m_instance;
      if (instance != null)
      {
        // The native destructor runs before the sized delete of the same 16 bytes.
        NativeMethods.DestroyTriMeshVector(instance);
        NativeMethods.delete(instance, 16UL);
      }
      this.m_instance = null;
    }

    public unsafe TriangleMeshesWrapper()
    {
      CMeshDLL.tTriMeshVector* memory = (CMeshDLL.tTriMeshVector*) NativeMethods.@new(16UL);
      bool constructed = false;
      CMeshDLL.tTriMeshVector* instance;
      try
      {
        if (memory != null)
        {
          instance = NativeMethods.ConstructTriMeshVector(memory);
          constructed = true;
        }
        else
        {
          instance = null;
          constructed = true;
        }
      }
      finally
      {
        // Frees the raw memory only when the native constructor throws; a null allocation leaves
        // Instance null.
        if (!constructed)
          NativeMethods.delete(memory, 16UL);
      }
      this.m_instance = instance;
      this.m_list = new List<TriangleMeshWrapper>();
    }

    ~TriangleMeshesWrapper() => this.CleanUp();

    public virtual int Count
    {
      get
      {
        // KeepAlive holds the wrapper reachable until the list has been read, so its finalizer
        // cannot run during the call.
        int count = this.m_list.Count;
        GC.KeepAlive(this);
        return count;
      }
    }

    public TriangleMeshWrapper this[int index]
    {
      get
      {
        // Valid indexes run from 0 to Count-1; with 3 meshes, index 3 or -1 throws
        // ArgumentOutOfRangeException.
        if (index >= 0 && index < this.m_list.Count)
        {
          TriangleMeshWrapper triangleMeshWrapper = this.m_list[index];
          GC.KeepAlive(this);
          return triangleMeshWrapper;
        }
        throw new ArgumentOutOfRangeException();
      }
    }

    public virtual IEnumerator GetNonGenericEnumerator()
    {
      // The List enumerator is boxed as a plain IEnumerator. Like the generic one, it becomes
      // invalid if the list changes during enumeration.
      IEnumerator enumerator = (IEnumerator) this.m_list.GetEnumerator();
      GC.KeepAlive(this);
      return enumerator;
    }

    /// <summary>
    /// The non-generic enumerator is forwarded to GetNonGenericEnumerator.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() => this.GetNonGenericEnumerator();

    public virtual IEnumerator<TriangleMeshWrapper> GetEnumerator()
    {
      IEnumerator<TriangleMeshWrapper> enumerator = (IEnumerator<TriangleMeshWrapper>) this.m_list.GetEnumerator();
      GC.KeepAlive(this);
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
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }
}
