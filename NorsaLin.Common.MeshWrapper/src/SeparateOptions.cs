/*
 * Owns an 8-byte native separate-options block, built by the native constructor, and exposes its
 * first int as the Method enumeration. CleanUp frees the block with a plain delete and no destroy
 * call, from Dispose or the finalizer.
 */
using System;
using System.Runtime.ExceptionServices;

namespace NorsaLin.Common.MeshWrapper
{
  internal class SeparateOptions : IDisposable
  {
    protected unsafe CMeshDLL.tSeparateOptions* m_instance;

    internal unsafe CMeshDLL.tSeparateOptions* Instance => this.m_instance;

    protected unsafe void CleanUp()
    {
      if (this.m_instance == null)
        return;
      NativeMethods.delete(this.m_instance);
      this.m_instance = null;
    }

    public unsafe SeparateOptions()
    {
      CMeshDLL.tSeparateOptions* memory = (CMeshDLL.tSeparateOptions*) NativeMethods.@new(8UL);
      bool constructed = false;
      CMeshDLL.tSeparateOptions* instance;
      try
      {
        // A null allocation leaves the wrapper holding null. constructed is still set, so the
        // finally block frees nothing.
        if (memory != null)
        {
          instance = NativeMethods.ConstructSeparateOptions(memory);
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

    ~SeparateOptions() => this.CleanUp();

    public unsafe SeparateMethod Method
    {
      // The int is cast straight to SeparateMethod, so a value outside the enumeration's defined
      // members passes through unchanged.
      get => (SeparateMethod) (*(int*) this.m_instance);
      set => *(int*) this.m_instance = (int) value;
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
