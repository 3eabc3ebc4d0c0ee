/*
 * Owns a 48-byte native mesh-options block and exposes its first int as the connection preference.
 * The public constructor builds the block with fixed defaults, and the internal one adopts an
 * existing pointer. Either way CleanUp frees the block with a sized delete, from Dispose or else
 * from the finalizer.
 */
using System;
using System.Runtime.ExceptionServices;

namespace NorsaLin.Common.MeshWrapper
{
  internal partial class MeshOptions : IDisposable
  {
    protected unsafe CMeshDLL.tMeshOptions* m_instance;
    protected BooleanOptions m_booleanOptions;

    public unsafe MeshOptions()
    {
      CMeshDLL.tMeshOptions* memory = (CMeshDLL.tMeshOptions*) NativeMethods.@new(48UL);
      // Stays false only if the native constructor throws; the finally block then frees the raw
      // memory before the exception propagates.
      bool constructed = false;
      CMeshDLL.tMeshOptions* instance;
      try
      {
        if (memory != null)
        {
          instance = NativeMethods.ConstructMeshOptions(memory, CMeshDLL.tMeshOptions.eConnectionPreference.eMESH_PREFER_CONSISTENT_SIMPLIFY, true, 0UL, -1, 1, 0UL);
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
        if (!constructed)
          NativeMethods.delete(memory, 48UL);
      }
      this.m_instance = instance;
      GC.KeepAlive(this);
    }

    internal unsafe MeshOptions(CMeshDLL.tMeshOptions* instance) => this.m_instance = instance;

    internal unsafe CMeshDLL.tMeshOptions* Instance => this.m_instance;

    protected unsafe void CleanUp()
    {
      // The pointer is null after an earlier cleanup or a failed allocation, which makes this a
      // no-op, so Dispose may safely be called twice.
      if (this.m_instance == null)
        return;
      NativeMethods.delete(this.m_instance, 48UL);
      this.m_instance = null;
    }

    ~MeshOptions() => this.CleanUp();

    public unsafe ConnectionPreference ConnectionArchitecture
    {
      get => (ConnectionPreference) (*(int*) this.m_instance);
      set => *(int*) this.m_instance = (int) value;
    }

    public BooleanOptions DefaultBooleanOptions => this.m_booleanOptions;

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
