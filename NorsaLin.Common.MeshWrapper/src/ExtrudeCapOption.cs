/*
 * Three extrude cap choices, with ByCopy as the default zero value.
 */
namespace NorsaLin.Common.MeshWrapper
{
    internal enum ExtrudeCapOption
    {
        ByCopy = 0,
        None = 1,
        Boundary = 2
    }
}
