using System;
using System.Runtime.ExceptionServices;

namespace NorsaLin.Common.MeshWrapper
{
  /// <summary>
  /// Owns a one-byte native options block for solid classification.
  /// </summary>
  internal class PerformSolidClassificationOptions : IDisposable
  {
    protected unsafe CMeshDLL.tPerformSolidClassificationOptions* m_instance;

    public unsafe PerformSolidClassificationOptions()
    {
      // One byte holds the single flag; if construction throws, the finally block frees it.
      CMeshDLL.tPerformSolidClassificationOptions* instance1 = (CMeshDLL.tPerformSolidClassificationOptions*) NativeMethods.@new(1UL);
      bool instance2 = false;
      CMeshDLL.tPerformSolidClassificationOptions* solidClassificationOptionsPtr1;
      try
      {
        if ((IntPtr) instance1 != IntPtr.Zero)
        {
          solidClassificationOptionsPtr1 = NativeMethods.ConstructPerformSolidClassificationOptions(instance1);
          instance2 = true;
        }
        else
        {
          solidClassificationOptionsPtr1 = (CMeshDLL.tPerformSolidClassificationOptions*) IntPtr.Zero;
          instance2 = true;
        }
      }
      finally
      {
        if (!instance2)
          NativeMethods.delete((void*) instance1);
      }
      this.m_instance = solidClassificationOptionsPtr1;
      GC.KeepAlive((object) this);
    }

    /// <summary>
    /// Takes ownership of an existing native block.
    /// </summary>
    internal unsafe PerformSolidClassificationOptions(CMeshDLL.tPerformSolidClassificationOptions* instance) => this.m_instance = instance;

    internal unsafe CMeshDLL.tPerformSolidClassificationOptions* Instance => this.m_instance;

    protected unsafe void CleanUp()
    {
      if ((IntPtr) this.m_instance == IntPtr.Zero)
        return;
      NativeMethods.delete((void*) this.m_instance);
      this.m_instance = (CMeshDLL.tPerformSolidClassificationOptions*) IntPtr.Zero;
    }

    ~PerformSolidClassificationOptions() => this.CleanUp();

    public unsafe bool ReservedForFutureUse
    {
      // Any nonzero byte reads as true, and setting always writes 0 or 1.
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
      GC.SuppressFinalize((object) this);
      GC.KeepAlive((object) this);
    }
  }
}
