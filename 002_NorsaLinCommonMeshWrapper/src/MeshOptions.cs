using System;
using System.Runtime.ExceptionServices;

namespace NorsaLin.Common.MeshWrapper
{
  internal partial class MeshOptions : IDisposable
  {
    protected unsafe CMeshDLL.tMeshOptions* m_instance;
    protected BooleanOptions m_booleanOptions;

    /// <summary>
    /// Allocates 48 bytes and runs the native constructor in place; if it throws, the finally block
    /// frees the allocation.
    /// </summary>
    public unsafe MeshOptions()
    {
      CMeshDLL.tMeshOptions* instance1 = (CMeshDLL.tMeshOptions*) NativeMethods.@new(48UL);
      bool instance2 = false;
      CMeshDLL.tMeshOptions* tMeshOptionsPtr1;
      try
      {
        if ((IntPtr) instance1 != IntPtr.Zero)
        {
          tMeshOptionsPtr1 = NativeMethods.ConstructMeshOptions(instance1, CMeshDLL.tMeshOptions.eConnectionPreference.eMESH_PREFER_CONSISTENT_SIMPLIFY, true, 0UL, -1, 1, 0UL);
          instance2 = true;
        }
        else
        {
          // When allocation returns null, the wrapper holds a null pointer and every property
          // access will fault.
          tMeshOptionsPtr1 = (CMeshDLL.tMeshOptions*) IntPtr.Zero;
          instance2 = true;
        }
      }
      finally
      {
        if (!instance2)
          NativeMethods.delete((void*) instance1, 48UL);
      }
      this.m_instance = tMeshOptionsPtr1;
      GC.KeepAlive((object) this);
    }

    /// <summary>
    /// Takes ownership of an existing native options block.
    /// </summary>
    internal unsafe MeshOptions(CMeshDLL.tMeshOptions* instance) => this.m_instance = instance;

    internal unsafe CMeshDLL.tMeshOptions* Instance => this.m_instance;

    protected unsafe void CleanUp()
    {
      if ((IntPtr) this.m_instance == IntPtr.Zero)
        return;
      NativeMethods.delete((void*) this.m_instance, 48UL);
      this.m_instance = (CMeshDLL.tMeshOptions*) IntPtr.Zero;
    }

    ~MeshOptions() => this.CleanUp();

    public unsafe ConnectionPreference ConnectionArchitecture
    {
      // The connection preference is stored as the first int of the native struct.
      get => (ConnectionPreference) (*(int*) this.m_instance);
      set => *(int*) this.m_instance = (int) value;
    }

    /// <summary>
    /// Returns the stored boolean options object, which this class never assigns, so it stays null.
    /// </summary>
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
      GC.SuppressFinalize((object) this);
      GC.KeepAlive((object) this);
    }
  }
}
