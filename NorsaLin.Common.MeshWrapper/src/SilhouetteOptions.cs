/*
 * Adopts a native silhouette-options block handed in by internal code, and has no public
 * constructor. The wrapper frees the block with a plain delete on Dispose or finalization.
 */
using System;
using System.Runtime.ExceptionServices;

namespace NorsaLin.Common.MeshWrapper
{
  internal class SilhouetteOptions : IDisposable
  {
    protected unsafe CMeshDLL.tSilhouetteOptions* m_instance;

    internal unsafe SilhouetteOptions(CMeshDLL.tSilhouetteOptions* instance) => this.m_instance = instance;

    internal unsafe CMeshDLL.tSilhouetteOptions* Instance => this.m_instance;

    protected unsafe void CleanUp()
    {
      // The pointer is null after a first cleanup, so the finalizer or a second Dispose does
      // nothing.
      if (this.m_instance == null)
        return;
      NativeMethods.delete(this.m_instance);
      this.m_instance = null;
    }

    ~SilhouetteOptions() => this.CleanUp();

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
