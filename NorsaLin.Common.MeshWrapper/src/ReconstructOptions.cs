/*
 * Owns a 24-byte native reconstruct-options block and exposes its first byte as bEndPlate. The
 * constructor passes the native constructor nine boolean flags and the value 1E-05. Unlike the
 * simpler option wrappers, CleanUp runs the native destructor before it deletes the memory.
 */
using System;
using System.Runtime.ExceptionServices;

namespace NorsaLin.Common.MeshWrapper
{
  internal class ReconstructOptions : IDisposable
  {
    protected unsafe CMeshDLL.tReconstructOptions* m_instance;

    internal unsafe CMeshDLL.tReconstructOptions* Instance => this.m_instance;

    protected unsafe void CleanUp()
    {
      if (this.m_instance == null)
        return;
      CMeshDLL.tReconstructOptions* instance = this.m_instance;
      if (instance != null)
      {
        NativeMethods.DestroyReconstructOptions(instance);
        NativeMethods.delete(instance);
      }
      this.m_instance = null;
    }

    public unsafe ReconstructOptions()
    {
      CMeshDLL.tReconstructOptions* memory = (CMeshDLL.tReconstructOptions*) NativeMethods.@new(24UL);
      bool constructed = false;
      CMeshDLL.tReconstructOptions* instance;
      try
      {
        if (memory != null)
        {
          instance = NativeMethods.ConstructReconstructOptions(memory, false, false, 1E-05, false, false, false, true, false, false);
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
        // Reached only if the native constructor throws; the raw block is freed because no object
        // was built in it.
        if (!constructed)
          NativeMethods.delete(memory);
      }
      this.m_instance = instance;
      GC.KeepAlive(this);
    }

    ~ReconstructOptions() => this.CleanUp();

    public unsafe bool bEndPlate
    {
      // A nonzero byte reads as true; the setter stores 1 or 0 in that first byte.
      get => (int) *(byte*) this.m_instance != 0;
      set => *(sbyte*) this.m_instance = value ? (sbyte) 1 : (sbyte) 0;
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
