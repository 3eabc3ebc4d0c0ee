using System;
using System.Runtime.ExceptionServices;

namespace NorsaLin.Common.MeshWrapper
{
  /// <summary>
  /// Owns a 24-byte native reconstruct options block.
  /// </summary>
  internal class ReconstructOptions : IDisposable
  {
    protected unsafe CMeshDLL.tReconstructOptions* m_instance;

    internal unsafe CMeshDLL.tReconstructOptions* Instance => this.m_instance;

    protected unsafe void CleanUp()
    {
      if ((IntPtr) this.m_instance == IntPtr.Zero)
        return;
      CMeshDLL.tReconstructOptions* instance = this.m_instance;
      if ((IntPtr) instance != IntPtr.Zero)
      {
        // The native destructor runs before the memory is deleted, unlike the options classes that
        // only delete.
        NativeMethods.DestroyReconstructOptions(instance);
        NativeMethods.delete((void*) instance);
      }
      this.m_instance = (CMeshDLL.tReconstructOptions*) IntPtr.Zero;
    }

    public unsafe ReconstructOptions()
    {
      CMeshDLL.tReconstructOptions* instance1 = (CMeshDLL.tReconstructOptions*) NativeMethods.@new(24UL);
      bool instance2 = false;
      CMeshDLL.tReconstructOptions* tReconstructOptionsPtr1;
      try
      {
        if ((IntPtr) instance1 != IntPtr.Zero)
        {
          // Builds the options with a tolerance of 1e-5 and fixed flags, one of which is true.
          tReconstructOptionsPtr1 = NativeMethods.ConstructReconstructOptions(instance1, false, false, 1E-05, false, false, false, true, false, false);
          instance2 = true;
        }
        else
        {
          tReconstructOptionsPtr1 = (CMeshDLL.tReconstructOptions*) IntPtr.Zero;
          instance2 = true;
        }
      }
      finally
      {
        if (!instance2)
          NativeMethods.delete((void*) instance1);
      }
      this.m_instance = tReconstructOptionsPtr1;
      GC.KeepAlive((object) this);
    }

    ~ReconstructOptions() => this.CleanUp();

    public unsafe bool bEndPlate
    {
      // The end-plate flag is the first byte of the native struct.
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
