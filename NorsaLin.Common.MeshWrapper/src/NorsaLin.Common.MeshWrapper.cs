/*
 * Wraps native mesh-library objects in disposable managed classes. These cover option blocks for
 * boolean, conversion, close, contour, decimation, Delaunay, register and relimit operations, a
 * triangle mesh, boolean split results, and string-marshalling helpers. Each option class has a
 * public constructor that asks NativeMethods.@new for a fixed number of bytes, runs a native
 * constructor on them inside try/finally, and keeps the returned pointer in m_instance; Instance
 * hands that pointer to native calls, and Dispose() runs CleanUp, which frees it and sets it to
 * null. Every property shown reads or writes the field at offset zero of the native block through
 * a cast pointer. TriangleMeshWrapper and BooleanSplit, when built from an existing pointer, take
 * a flag that decides whether CleanUp frees that pointer.
 */
namespace NorsaLin.Common.MeshWrapper
{
    /// <summary>
    /// Owns a 240-byte native boolean-options block; the one exposed setting, InvertResult, lives
    /// in its first byte.
    /// </summary>
    internal unsafe class BooleanOptions
        : global::System.IDisposable
    {
        protected CMeshDLL.tBooleanOptions* m_instance;
        protected std.DoubleVector* m_projMatrix;

        /// <summary>
        /// Hands the raw native pointer to native calls; it is only meaningful until Dispose, after
        /// which it returns null.
        /// </summary>
        internal CMeshDLL.tBooleanOptions* Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Frees the block with the same 240-byte size the constructor requested. The null check,
        /// together with nulling the field afterwards, turns a second Dispose into a no-op.
        /// </summary>
        protected void CleanUp()
        {
            if (m_instance != null)
            {
                NativeMethods.delete(m_instance, 240ul);
                m_instance = null;
            }
        }

        public BooleanOptions()
        {
            // A null allocation skips the native constructor, so m_instance ends up null instead
            // of the constructor throwing.
            CMeshDLL.tBooleanOptions* memory = (CMeshDLL.tBooleanOptions*)NativeMethods.@new(240ul);
            // Becomes true only after the native constructor returns. If that call throws, the
            // finally block sees false and gives the raw memory back before the exception leaves
            // the constructor, so a half-built block does not leak.
            bool constructed = false;
            CMeshDLL.tBooleanOptions* instance;
            try
            {
                instance = memory != null ? NativeMethods.ConstructBooleanOptions(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.delete(memory, 240ul);
                }
            }
            m_instance = instance;
            // Keeps this object reachable up to this point, so it cannot be collected while the
            // constructor is still working with native memory it refers to.
            global::System.GC.KeepAlive(this);
        }

        /// <summary>
        /// The getter treats any nonzero first byte as true, so a stored 2 reads back as true. The
        /// setter writes a one-byte bool, and U1 marshalling keeps the managed side at one byte as
        /// well.
        /// </summary>
        public bool InvertResult
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return *(byte*)m_instance != 0; }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set { *(bool*)m_instance = value; }
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            CleanUp();
        }

        /// <summary>
        /// Runs CleanUp through the virtual overload, then calls SuppressFinalize so the runtime
        /// will not finalize this object afterwards; KeepAlive holds it reachable until both calls
        /// finish.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
    } // BooleanOptions
} // namespace NorsaLin.Common.MeshWrapper

namespace std
{
    /// <summary>
    /// Only eight bytes are declared as a field, and Size = 16 pads the struct so its managed size
    /// equals the 16 bytes the layout demands.
    /// </summary>
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
    [global::System.Runtime.CompilerServices.NativeCppClass]
    internal unsafe struct exception_ptr
    {
        private long _data;

        [global::System.Runtime.CompilerServices.SpecialName]
        public static void Destroy(exception_ptr* exceptionPtr)
        {
            NativeMethods.__ExceptionPtrDestroy((void*)exceptionPtr);
        }
    } // exception_ptr
} // namespace std

namespace NorsaLin.Common.MeshWrapper
{
    /// <summary>
    /// Owns a 4-byte native conversion-options block. Unlike BooleanOptions, it frees the block
    /// with the sizeless delete overload, both on failed construction and in CleanUp.
    /// </summary>
    internal unsafe class ConversionOptions
        : global::System.IDisposable
    {
        protected CMeshDLL.tMeshTri.tConversionOptions* m_instance;

        public ConversionOptions()
        {
            CMeshDLL.tMeshTri.tConversionOptions* memory = (CMeshDLL.tMeshTri.tConversionOptions*)NativeMethods.@new(4ul);
            bool constructed = false;
            CMeshDLL.tMeshTri.tConversionOptions* instance;
            try
            {
                // The native constructor gets false as its second argument.
                instance = memory != null ? NativeMethods.ConstructConversionOptions(memory, false) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.delete(memory);
                }
            }
            m_instance = instance;
            global::System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Wraps an existing pointer without allocating. CleanUp still deletes any non-null
        /// pointer, so the wrapper takes over ownership of it.
        /// </summary>
        internal ConversionOptions(CMeshDLL.tMeshTri.tConversionOptions* instance)
        {
            m_instance = instance;
        }

        internal CMeshDLL.tMeshTri.tConversionOptions* Instance
        {
            get { return m_instance; }
        }

        protected void CleanUp()
        {
            if (m_instance != null)
            {
                // There is no native destructor call before delete here; the block is only
                // returned.
                NativeMethods.delete(m_instance);
                m_instance = null;
            }
        }

        /// <summary>
        /// Stored in the block's first byte. Any nonzero byte reads as true.
        /// </summary>
        public bool RemoveBothDuplicateFacets
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return *(byte*)m_instance != 0; }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set { *(bool*)m_instance = value; }
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            CleanUp();
        }

        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
    } // ConversionOptions

    internal unsafe partial class TriangleMeshWrapper
        : global::System.IDisposable
    {
        /// <summary>
        /// Freed in CleanUp only when m_cleanUp is true; otherwise another owner is responsible for
        /// it.
        /// </summary>
        protected CMeshDLL.tMeshTri* m_instance;
        /// <summary>
        /// The four native vectors here are freed by CleanUp whenever they are non-null, whatever
        /// m_cleanUp says. Each uses the same pair of calls: a destroy call first, then a 24-byte
        /// delete.
        /// </summary>
        protected std.DoubleVector* m_xCoords;
        protected std.DoubleVector* m_yCoords;
        protected std.DoubleVector* m_zCoords;
        protected std.TrianglePointVector* m_trianglePoints;
        /// <summary>
        /// Governs only m_instance; the vector fields are not affected by it.
        /// </summary>
        protected bool m_cleanUp;

        /// <summary>
        /// Passes the mesh on to another constructor, with null as the second argument.
        /// </summary>
        public TriangleMeshWrapper(IMeshWrapperTriangleMesh triangleMesh)
            : this(triangleMesh, null)
        {
        }

        /// <summary>
        /// With cleanUp false the pointer is borrowed, so disposing this wrapper leaves the native
        /// mesh alive for its real owner.
        /// </summary>
        internal TriangleMeshWrapper(CMeshDLL.tMeshTri* instance, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool cleanUp)
        {
            m_instance = instance;
            m_cleanUp = cleanUp;
        }

        /// <summary>
        /// Shorthand for owning the pointer: CleanUp will destroy and delete it.
        /// </summary>
        internal TriangleMeshWrapper(CMeshDLL.tMeshTri* instance)
        {
            m_instance = instance;
            m_cleanUp = true;
        }

        internal CMeshDLL.tMeshTri* Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// The destroy call runs before delete for each object, so the native contents are released
        /// while the memory still exists. The mesh is deleted as 152 bytes. Each field is nulled
        /// after freeing, so calling CleanUp again skips everything already released.
        /// </summary>
        protected void CleanUp()
        {
            if (m_instance != null && m_cleanUp)
            {
                NativeMethods.DestroyMeshTri(m_instance);
                NativeMethods.delete(m_instance, 152ul);
                m_instance = null;
            }
            if (m_xCoords != null)
            {
                NativeMethods.DestroyDoubleVector(m_xCoords);
                NativeMethods.delete(m_xCoords, 24ul);
                m_xCoords = null;
            }
            if (m_yCoords != null)
            {
                NativeMethods.DestroyDoubleVector(m_yCoords);
                NativeMethods.delete(m_yCoords, 24ul);
                m_yCoords = null;
            }
            if (m_zCoords != null)
            {
                NativeMethods.DestroyDoubleVector(m_zCoords);
                NativeMethods.delete(m_zCoords, 24ul);
                m_zCoords = null;
            }
            if (m_trianglePoints != null)
            {
                NativeMethods.DestroyTrianglePointVector(m_trianglePoints);
                NativeMethods.delete(m_trianglePoints, 24ul);
                m_trianglePoints = null;
            }
        }

        public int PointCount
        {
            // Reads the first four bytes of the native mesh as an int; no native function is
            // called.
            get { return *(int*)m_instance; }
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            CleanUp();
        }

        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
    } // TriangleMeshWrapper

    /// <summary>
    /// Plain holder of two integers, with no validation. Both fields start at 0.
    /// </summary>
    internal class SplitConnectInfo
    {
        public SplitConnectInfo()
        {
        }

        public int SplitIndex;

        public int Facet;
    } // SplitConnectInfo

    /// <summary>
    /// The count and the list are independent fields. Nothing here keeps NoSplitConnectingEdges
    /// equal to the list's Count, and the list starts null because the constructor does not create
    /// it.
    /// </summary>
    internal class SplitTopoInfo
    {
        public SplitTopoInfo()
        {
        }

        public int NoSplitConnectingEdges;

        public global::System.Collections.Generic.List<SplitConnectInfo> SplitConnectingEdges;
    } // SplitTopoInfo

    /// <summary>
    /// SplitConnects starts null; callers must assign a list before adding to it.
    /// </summary>
    internal class SplitTopoTriInfo
    {
        public SplitTopoTriInfo()
        {
        }

        public global::System.Collections.Generic.List<SplitTopoInfo> SplitConnects;
    } // SplitTopoTriInfo

    internal unsafe class BooleanSplit
        : global::System.IDisposable
    {
        /// <summary>
        /// A 192-byte native split. It is freed only when m_cleanUp is true at the time CleanUp
        /// runs.
        /// </summary>
        protected CMeshDLL.tBooleanSplit* m_instance;
        protected SplitPosition m_position;
        public int inputTriangulationIndex;
        public bool m_collinear;
        /// <summary>
        /// Public and writable, so changing it after construction changes whether CleanUp frees
        /// m_instance.
        /// </summary>
        public bool m_cleanUp;
        public bool isEvenSurface;
        public global::System.Collections.Generic.List<SplitPosition> SplitPositions;
        public global::System.Collections.Generic.List<int> NeighborSplits;
        public global::System.Collections.Generic.List<SplitTopoTriInfo> TriSplitTopo;
        /// <summary>
        /// A mesh view over the same native pointer as m_instance. It is built with cleanUp false,
        /// so disposing it never frees that pointer.
        /// </summary>
        public TriangleMeshWrapper mesh;

        /// <summary>
        /// Builds the shared mesh view and creates the three lists empty. Only m_instance ownership
        /// follows the cleanup argument.
        /// </summary>
        internal BooleanSplit(CMeshDLL.tBooleanSplit* instance, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool cleanup)
        {
            m_instance = instance;
            m_cleanUp = cleanup;
            // The split pointer is reinterpreted as a mesh pointer, so both wrappers read the same
            // native memory from offset zero.
            mesh = new TriangleMeshWrapper((CMeshDLL.tMeshTri*)instance, false);
            NeighborSplits = new global::System.Collections.Generic.List<int>();
            SplitPositions = new global::System.Collections.Generic.List<SplitPosition>();
            TriSplitTopo = new global::System.Collections.Generic.List<SplitTopoTriInfo>();
        }

        /// <summary>
        /// Same setup as the two-argument constructor, with ownership of m_instance assumed.
        /// </summary>
        internal BooleanSplit(CMeshDLL.tBooleanSplit* instance)
        {
            m_instance = instance;
            m_cleanUp = true;
            mesh = new TriangleMeshWrapper((CMeshDLL.tMeshTri*)instance, false);
            NeighborSplits = new global::System.Collections.Generic.List<int>();
            SplitPositions = new global::System.Collections.Generic.List<SplitPosition>();
            TriSplitTopo = new global::System.Collections.Generic.List<SplitTopoTriInfo>();
        }

        internal CMeshDLL.tBooleanSplit* Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Destroys and deletes the split first (192 bytes) when it is owned, then disposes the
        /// mesh view. That order causes no double free, because the view's m_cleanUp is false and
        /// it leaves the shared pointer alone.
        /// </summary>
        protected void CleanUp()
        {
            if (m_instance != null && m_cleanUp)
            {
                NativeMethods.DestroyBooleanSplit(m_instance);
                NativeMethods.delete(m_instance, 192ul);
                m_instance = null;
            }
            if (mesh != null)
            {
                ((global::System.IDisposable)mesh).Dispose();
                mesh = null;
            }
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            CleanUp();
        }

        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
    } // BooleanSplit

    /// <summary>
    /// Pairs a 48-byte native output block with a managed list of BooleanSplit wrappers. Count, the
    /// indexer and enumeration all read only the managed list, never the native block.
    /// </summary>
    internal unsafe class BooleanSplits
        : global::System.Collections.Generic.IEnumerable<BooleanSplit>, global::System.IDisposable
    {
        private global::System.Collections.Generic.List<BooleanSplit> m_list;
        protected CMeshDLL.tBooleanSplitsOut* m_instance;
        protected bool m_cleanup;

        internal CMeshDLL.tBooleanSplitsOut* Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Frees the native output block with a destroy call, then a 48-byte delete; m_list is not
        /// touched.
        /// </summary>
        protected void CleanUp()
        {
            if (m_instance != null)
            {
                NativeMethods.DestroyBooleanSplitsOut(m_instance);
                NativeMethods.delete(m_instance, 48ul);
                m_instance = null;
            }
        }

        /// <summary>
        /// Uses the same guarded allocation as the option classes, then starts with an empty list
        /// and m_cleanup set to true.
        /// </summary>
        public BooleanSplits()
        {
            CMeshDLL.tBooleanSplitsOut* memory = (CMeshDLL.tBooleanSplitsOut*)NativeMethods.@new(48ul);
            bool constructed = false;
            CMeshDLL.tBooleanSplitsOut* instance;
            try
            {
                instance = memory != null ? NativeMethods.ConstructBooleanSplitsOut(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.delete(memory, 48ul);
                }
            }
            m_instance = instance;
            m_list = new global::System.Collections.Generic.List<BooleanSplit>();
            m_cleanup = true;
        }

        public virtual int Count
        {
            get
            {
                // Taken from the managed list, so it reflects only the wrappers added to m_list.
                int count = m_list.Count;
                global::System.GC.KeepAlive(this);
                return count;
            }
        }

        public BooleanSplit this[int index]
        {
            get
            {
                // With three items, indices 0 to 2 return a split, while -1 or 3 throws
                // ArgumentOutOfRangeException without a parameter name.
                if (index >= 0 && index < m_list.Count)
                {
                    BooleanSplit split = m_list[index];
                    global::System.GC.KeepAlive(this);
                    return split;
                }
                throw new global::System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns List's own enumerator, so changing m_list during enumeration makes the next
        /// MoveNext throw InvalidOperationException.
        /// </summary>
        public virtual global::System.Collections.IEnumerator GetNonGenericEnumerator()
        {
            global::System.Collections.IEnumerator enumerator = m_list.GetEnumerator();
            global::System.GC.KeepAlive(this);
            return enumerator;
        }

        /// <summary>
        /// The explicit non-generic IEnumerable.GetEnumerator forwards here, so foreach over either
        /// interface walks the same list.
        /// </summary>
        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return GetNonGenericEnumerator();
        }

        public virtual global::System.Collections.Generic.IEnumerator<BooleanSplit> GetEnumerator()
        {
            // The generic enumerator has the same modification rule as the non-generic one.
            global::System.Collections.Generic.IEnumerator<BooleanSplit> enumerator = m_list.GetEnumerator();
            global::System.GC.KeepAlive(this);
            return enumerator;
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            CleanUp();
        }

        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
    } // BooleanSplits

    /// <summary>
    /// Owns a 112-byte native close-options block, freed with the sizeless delete; RemoveTJunctions
    /// is its first byte.
    /// </summary>
    internal unsafe class CloseOptions
        : global::System.IDisposable
    {
        protected CMeshDLL.tCloseOptions* m_instance;

        public CloseOptions()
        {
            CMeshDLL.tCloseOptions* memory = (CMeshDLL.tCloseOptions*)NativeMethods.@new(112ul);
            bool constructed = false;
            CMeshDLL.tCloseOptions* instance;
            try
            {
                instance = memory != null ? NativeMethods.ConstructCloseOptions(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.delete(memory);
                }
            }
            m_instance = instance;
            global::System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Takes ownership of an existing pointer; CleanUp will delete it.
        /// </summary>
        internal CloseOptions(CMeshDLL.tCloseOptions* instance)
        {
            m_instance = instance;
        }

        internal CMeshDLL.tCloseOptions* Instance
        {
            get { return m_instance; }
        }

        protected void CleanUp()
        {
            if (m_instance != null)
            {
                NativeMethods.delete(m_instance);
                m_instance = null;
            }
        }

        /// <summary>
        /// Any nonzero first byte reads as true.
        /// </summary>
        public bool RemoveTJunctions
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return *(byte*)m_instance != 0; }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set { *(bool*)m_instance = value; }
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            CleanUp();
        }

        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
    } // CloseOptions

    /// <summary>
    /// Owns an 8-byte native contour-options block, freed with the sizeless delete.
    /// </summary>
    internal unsafe class ContourOptions
        : global::System.IDisposable
    {
        protected CMeshDLL.tContourOptions* m_instance;

        public ContourOptions()
        {
            CMeshDLL.tContourOptions* memory = (CMeshDLL.tContourOptions*)NativeMethods.@new(8ul);
            bool constructed = false;
            CMeshDLL.tContourOptions* instance;
            try
            {
                instance = memory != null ? NativeMethods.ConstructContourOptions(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.delete(memory);
                }
            }
            m_instance = instance;
            global::System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Takes ownership of an existing pointer; CleanUp will delete it.
        /// </summary>
        internal ContourOptions(CMeshDLL.tContourOptions* instance)
        {
            m_instance = instance;
        }

        internal CMeshDLL.tContourOptions* Instance
        {
            get { return m_instance; }
        }

        protected void CleanUp()
        {
            if (m_instance != null)
            {
                NativeMethods.delete(m_instance);
                m_instance = null;
            }
        }

        /// <summary>
        /// Stored as a four-byte int at offset zero. The cast does no validation, so an int with no
        /// matching ContourFilter member comes back as that raw value.
        /// </summary>
        public ContourFilter Filter
        {
            get { return (ContourFilter)(*(int*)m_instance); }
            set { *(int*)m_instance = (int)value; }
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            CleanUp();
        }

        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
    } // ContourOptions

    /// <summary>
    /// Owns an 88-byte native decimation-options block, freed with the sizeless delete.
    /// </summary>
    internal unsafe class DecimationOptions
        : global::System.IDisposable
    {
        protected CMeshDLL.tDecimationOptions* m_instance;

        public DecimationOptions()
        {
            CMeshDLL.tDecimationOptions* memory = (CMeshDLL.tDecimationOptions*)NativeMethods.@new(88ul);
            bool constructed = false;
            CMeshDLL.tDecimationOptions* instance;
            try
            {
                instance = memory != null ? NativeMethods.ConstructDecimationOptions(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.delete(memory);
                }
            }
            m_instance = instance;
            global::System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Takes ownership of an existing pointer; CleanUp will delete it.
        /// </summary>
        internal DecimationOptions(CMeshDLL.tDecimationOptions* instance)
        {
            m_instance = instance;
        }

        internal CMeshDLL.tDecimationOptions* Instance
        {
            get { return m_instance; }
        }

        protected void CleanUp()
        {
            if (m_instance != null)
            {
                NativeMethods.delete(m_instance);
                m_instance = null;
            }
        }

        /// <summary>
        /// A double at offset zero, written exactly as given, with no range check.
        /// </summary>
        public double PlaneTolerance
        {
            get { return *(double*)m_instance; }
            set { *(double*)m_instance = value; }
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            CleanUp();
        }

        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
    } // DecimationOptions

    /// <summary>
    /// Owns a 136-byte native Delaunay-options block and an optional native vector in m_projMatrix.
    /// </summary>
    internal unsafe class DelaunayOptions
        : global::System.IDisposable
    {
        protected CMeshDLL.tDelaunayOptions* m_instance;
        protected std.DoubleVector* m_projMatrix;

        internal CMeshDLL.tDelaunayOptions* Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Frees the vector first. It then zeroes the first eight bytes of the options block before
        /// DestroyDelaunayOptions runs. That is the same slot ClearProjectionMatrix resets, so both
        /// paths leave it zero once the vector is gone.
        /// </summary>
        protected void CleanUp()
        {
            if (m_projMatrix != null)
            {
                NativeMethods.DestroyDoubleVector(m_projMatrix);
                NativeMethods.delete(m_projMatrix, 24ul);
                m_projMatrix = null;
            }
            if (m_instance != null)
            {
                *(long*)m_instance = 0L;
                NativeMethods.DestroyDelaunayOptions(m_instance);
                NativeMethods.delete(m_instance, 136ul);
                m_instance = null;
            }
        }

        /// <summary>
        /// The usual guarded allocation; it always starts with no projection vector.
        /// </summary>
        public DelaunayOptions()
        {
            CMeshDLL.tDelaunayOptions* memory = (CMeshDLL.tDelaunayOptions*)NativeMethods.@new(136ul);
            bool constructed = false;
            CMeshDLL.tDelaunayOptions* instance;
            try
            {
                instance = memory != null ? NativeMethods.ConstructDelaunayOptions(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.delete(memory, 136ul);
                }
            }
            m_instance = instance;
            global::System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Drops only the projection vector and leaves the options block alive. Calling it again
        /// when no vector is held just rewrites the zero.
        /// </summary>
        public void ClearProjectionMatrix()
        {
            if (m_projMatrix != null)
            {
                NativeMethods.DestroyDoubleVector(m_projMatrix);
                NativeMethods.delete(m_projMatrix, 24ul);
                m_projMatrix = null;
            }
            if (m_instance != null)
            {
                *(long*)m_instance = 0L;
            }
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            CleanUp();
        }

        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
    } // DelaunayOptions

    /// <summary>
    /// Owns a 56-byte native register-options block. CleanUp deletes it with that size and makes no
    /// native destructor call; CullFacets is its first byte.
    /// </summary>
    internal unsafe class GeneralRegisterOptions
        : global::System.IDisposable
    {
        protected CMeshDLL.tGeneralRegisterOptions* m_instance;

        internal CMeshDLL.tGeneralRegisterOptions* Instance
        {
            get { return m_instance; }
        }

        public GeneralRegisterOptions()
        {
            CMeshDLL.tGeneralRegisterOptions* memory = (CMeshDLL.tGeneralRegisterOptions*)NativeMethods.@new(56ul);
            bool constructed = false;
            CMeshDLL.tGeneralRegisterOptions* instance;
            try
            {
                instance = memory != null ? NativeMethods.ConstructGeneralRegisterOptions(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.delete(memory, 56ul);
                }
            }
            m_instance = instance;
            global::System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Lets derived classes wrap an existing pointer. The parameter shadows the field, so this.
        /// is what selects the field.
        /// </summary>
        protected GeneralRegisterOptions(CMeshDLL.tGeneralRegisterOptions* m_instance)
        {
            this.m_instance = m_instance;
        }

        protected void CleanUp()
        {
            if (m_instance != null)
            {
                NativeMethods.delete(m_instance, 56ul);
                m_instance = null;
            }
        }

        /// <summary>
        /// Any nonzero first byte reads as true.
        /// </summary>
        public bool CullFacets
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return *(byte*)m_instance != 0; }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set { *(bool*)m_instance = value; }
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            CleanUp();
        }

        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
    } // GeneralRegisterOptions

    /// <summary>
    /// Owns a 64-byte native relimit-options block. CleanUp deletes it with that size and makes no
    /// native destructor call; CullFacets is its first byte.
    /// </summary>
    internal unsafe class GeneralRelimitOptions
        : global::System.IDisposable
    {
        protected CMeshDLL.tGeneralRelimitOptions* m_instance;

        internal CMeshDLL.tGeneralRelimitOptions* Instance
        {
            get { return m_instance; }
        }

        public GeneralRelimitOptions()
        {
            CMeshDLL.tGeneralRelimitOptions* memory = (CMeshDLL.tGeneralRelimitOptions*)NativeMethods.@new(64ul);
            bool constructed = false;
            CMeshDLL.tGeneralRelimitOptions* instance;
            try
            {
                instance = memory != null ? NativeMethods.ConstructGeneralRelimitOptions(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    NativeMethods.delete(memory, 64ul);
                }
            }
            m_instance = instance;
            global::System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Lets derived classes wrap an existing pointer; it shadows the field the same way as in
        /// GeneralRegisterOptions.
        /// </summary>
        protected GeneralRelimitOptions(CMeshDLL.tGeneralRelimitOptions* m_instance)
        {
            this.m_instance = m_instance;
        }

        protected void CleanUp()
        {
            if (m_instance != null)
            {
                NativeMethods.delete(m_instance, 64ul);
                m_instance = null;
            }
        }

        public bool CullFacets
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return *(byte*)m_instance != 0; }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set { *(bool*)m_instance = value; }
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            CleanUp();
        }

        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
    } // GeneralRelimitOptions
} // namespace NorsaLin.Common.MeshWrapper

namespace msclr.interop
{
    /// <summary>
    /// Base type for the string nodes below. _Needs_Context is a static field starting at true and
    /// shared by every instance.
    /// </summary>
    internal class context_node_base
    {
        public context_node_base()
        {
        }

        public static bool _Needs_Context = true;
    } // context_node_base

    /// <summary>
    /// Holds a native char array in _ptr, which Dispose releases through NativeMethods.DeleteArray.
    /// </summary>
    internal unsafe class AnsiStringNode
        : context_node_base, global::System.IDisposable
    {
        private sbyte* _ptr;

        private void FreeString()
        {
            NativeMethods.DeleteArray((void*)_ptr);
            global::System.GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            FreeString();
        }

        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
    } // AnsiStringNode

    /// <summary>Wrapper class for unmanaged strings that need clean up after native call</summary>
    internal unsafe class UnicodeStringNode
        : context_node_base, global::System.IDisposable
    {
        private global::System.IntPtr _ip;

        /// <summary>
        /// Copies the managed string into unmanaged memory with StringToHGlobalUni, which produces
        /// UTF-16 text plus a terminating null. The address is then written into the caller's char*
        /// slot, so that pointer is only valid until this node is disposed. A null string gives
        /// IntPtr.Zero, and a null pointer is written.
        /// </summary>
        public UnicodeStringNode(char** _to_object, string _from_object)
        {
            _ip = global::System.Runtime.InteropServices.Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip.ToPointer();
            global::System.GC.KeepAlive(this);
        }

        private void FreeString()
        {
            // The zero check skips FreeHGlobal when the source string was null and nothing was
            // allocated.
            if (_ip != global::System.IntPtr.Zero)
            {
                global::System.Runtime.InteropServices.Marshal.FreeHGlobal(_ip);
            }
            global::System.GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            FreeString();
        }

        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
    } // UnicodeStringNode

    /// <summary>Marshalling context for mixed types that need cleanup</summary>
    internal class marshal_context
        : global::System.IDisposable
    {
        /// <summary>
        /// The readonly modifier fixes only the reference; entries can be of any type, but only the
        /// IDisposable ones are released.
        /// </summary>
        internal readonly global::System.Collections.Generic.LinkedList<object> _clean_up_list = new global::System.Collections.Generic.LinkedList<object>();

        public marshal_context()
        {
        }

        /// <summary>
        /// Walks the list from first to last node, disposing each IDisposable entry in the order it
        /// was added and skipping all other entries.
        /// </summary>
        private void ReleaseAll()
        {
            foreach (object item in _clean_up_list)
            {
                global::System.IDisposable disposable = item as global::System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            global::System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Releases the nodes only when disposing is true; with false, nothing in the list is
        /// released.
        /// </summary>
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseAll();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
    } // marshal_context
} // namespace msclr.interop
