/*
 * Exception type for mesh wrapper errors; each constructor passes its message and inner exception
 * straight to Exception.
 */
using System;

namespace NorsaLin.Common.MeshWrapper
{
  internal class MeshWrapperException : Exception
  {
    public MeshWrapperException(string message, Exception inner)
      : base(message, inner)
    {
    }

    public MeshWrapperException(string message)
      : base(message)
    {
    }

    public MeshWrapperException()
    {
    }
  }
}
