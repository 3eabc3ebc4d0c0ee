using System;
using System.Runtime.ExceptionServices;

namespace NorsaLin.Common.MeshWrapper
{
  internal class SeparateOptions : IDisposable
  {
    protected unsafe CMeshDLL.tSeparateOptions* m_instance;

    internal unsafe CMeshDLL.tSeparateOptions* Instance => this.m_instance;

    /// <summary>
    /// The options block has no native destructor, so deleting it is enough.
    /// </summary>
    protected unsafe void CleanUp()
    {
      if ((IntPtr) this.m_instance == IntPtr.Zero)
        return;
      NativeMethods.delete((void*) this.m_instance);
      this.m_instance = (CMeshDLL.tSeparateOptions*) IntPtr.Zero;
    }

    public unsafe SeparateOptions()
    {
      // Allocates 8 bytes and constructs in place; the flag stays false only if the constructor
      // throws, and then the block is freed.
      CMeshDLL.tSeparateOptions* instance1 = (CMeshDLL.tSeparateOptions*) NativeMethods.@new(8UL);
      bool instance2 = false;
      CMeshDLL.tSeparateOptions* tSeparateOptionsPtr1;
      try
      {
        if ((IntPtr) instance1 != IntPtr.Zero)
        {
          tSeparateOptionsPtr1 = NativeMethods.ConstructSeparateOptions(instance1);
          instance2 = true;
        }
        else
        {
          tSeparateOptionsPtr1 = (CMeshDLL.tSeparateOptions*) IntPtr.Zero;
          instance2 = true;
        }
      }
      finally
      {
        if (!instance2)
          NativeMethods.delete((void*) instance1);
      }
      this.m_instance = tSeparateOptionsPtr1;
      GC.KeepAlive((object) this);
    }

    ~SeparateOptions() => this.CleanUp();

    public unsafe SeparateMethod Method
    {
      // The separation method is the first int of the native struct, so a null pointer here
      // faults.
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
      GC.SuppressFinalize((object) this);
      GC.KeepAlive((object) this);
    }
  }
}
