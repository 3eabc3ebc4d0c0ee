/*
 * Owns a one-byte native options block for solid classification. The native constructor builds the
 * block, and CleanUp frees it with a plain delete and no destroy call. The single byte is exposed
 * as ReservedForFutureUse. Dispose releases the block early and suppresses the finalizer;
 * otherwise the finalizer releases it.
 */
using System;
using System.Runtime.ExceptionServices;

namespace NorsaLin.Common.MeshWrapper
{
  internal class PerformSolidClassificationOptions : IDisposable
  {
    protected unsafe CMeshDLL.tPerformSolidClassificationOptions* m_instance;

    public unsafe PerformSolidClassificationOptions()
    {
      CMeshDLL.tPerformSolidClassificationOptions* memory = (CMeshDLL.tPerformSolidClassificationOptions*) NativeMethods.@new(1UL);
      bool constructed = false;
      CMeshDLL.tPerformSolidClassificationOptions* instance;
      try
      {
        if (memory != null)
        {
          instance = NativeMethods.ConstructPerformSolidClassificationOptions(memory);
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
          NativeMethods.delete(memory);
      }
      this.m_instance = instance;
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Adopts an existing native block, which this wrapper then frees, so the caller must not free
    /// it as well.
    /// </summary>
    internal unsafe PerformSolidClassificationOptions(CMeshDLL.tPerformSolidClassificationOptions* instance) => this.m_instance = instance;

    internal unsafe CMeshDLL.tPerformSolidClassificationOptions* Instance => this.m_instance;

    protected unsafe void CleanUp()
    {
      if (this.m_instance == null)
        return;
      NativeMethods.delete(this.m_instance);
      this.m_instance = null;
    }

    ~PerformSolidClassificationOptions() => this.CleanUp();

    public unsafe bool ReservedForFutureUse
    {
      // Any nonzero byte reads as true; the setter writes only 1 or 0.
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
      // The block is already freed, so the finalizer must not run CleanUp again.
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }
}
