/*
 * Gives native blocks a managed face. The owning wrappers hold raw pointers, either passed in or
 * taken from fixed-size blocks allocated with Module1.@new. Their methods forward those pointers
 * to Module1 functions, and their CleanUp releases each pointer through a Module1 release call,
 * then Module1.delete with the same byte count, then zeroes it. Triangulation points and triangles
 * are copied out by index into plain managed objects, and copied back field by field when added.
 * The rest of the file holds module-load exception formatting and serialization, a lock-guarded
 * stack of handlers run at unload or process exit, string and buffer marshaling helpers, and
 * fixed-size opaque structs.
 */
namespace TriStore {
    /// <summary>
    /// Stands for a native block of 968 bytes. Only one long field is declared, and the Size in
    /// StructLayout pads the struct to the full length, so pointers to it have the right size while
    /// its contents stay out of managed reach.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 968)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    public struct CTriangulationStructure {
        private long _opaque;
        /// <summary>
        /// Passes the pointer to Module1.TriangulationStructureRelease and frees no memory itself,
        /// so whoever allocated the 968 bytes still has to free them.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void ReleaseStructure(CTriangulationStructure* structure) {
            Module1.TriangulationStructureRelease(structure);
        }
    }
}
namespace vc.cppcli.attributes.c {
    /// <summary>
    /// Assembly-level attribute that may be applied many times. The constructor drops the name, so
    /// an instance carries no data.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute {
        public CppInlineNamespaceAttribute(string name) {
        }
    }
}
namespace SoldeTec {
    /// <summary>
    /// Owns one 72-byte native attribute and the wrapper of its definition. CleanUp releases the
    /// two together, attribute first.
    /// </summary>
    public class TriAttributeWrapper : System.IDisposable {
        /// <summary>
        /// Zeroed by CleanUp, which makes later cleanup calls skip the native release and delete.
        /// </summary>
        protected unsafe TriStore.CMMTriAttribute* m_instance;
        /// <summary>
        /// Built in the constructor around an 8-byte block filled by
        /// Module1.AttributeGetDefinition; disposed and set to null in CleanUp.
        /// </summary>
        protected TriAttributeDefinitionWrapper m_definition;
        /// <summary>
        /// Hands out the raw pointer without keeping this wrapper alive, so a caller must hold a
        /// reference to the wrapper for as long as it uses the pointer.
        /// </summary>
        internal unsafe TriStore.CMMTriAttribute* Instance {
            get {
                return m_instance;
            }
        }
        /// <summary>
        /// Takes ownership of a 72-byte attribute block and makes the wrapper of its definition.
        /// </summary>
        internal unsafe TriAttributeWrapper(TriStore.CMMTriAttribute* instance) {
            // The definition is written into a separate 8-byte block from Module1.@new, which is
            // then handed to TriAttributeDefinitionWrapper. This wrapper never deletes that block
            // itself; it only disposes the definition wrapper.
            TriStore.CMMTriAttributeDefinition* definition;
            m_instance = instance;
            definition = (TriStore.CMMTriAttributeDefinition*)Module1.@new(8ul);
            Module1.AttributeGetDefinition(instance, definition);
            m_definition = new TriAttributeDefinitionWrapper(definition);
        }
        public TriAttributeDefinitionWrapper Definition {
            get {
                return m_definition;
            }
        }
        /// <summary>
        /// Finalizer path of Dispose; it runs the same CleanUp as an explicit dispose.
        /// </summary>
        private void ReleaseOnFinalize() {
            CleanUp();
        }
        /// <summary>
        /// Each read fetches the default value afresh from the definition and returns its type.
        /// GC.KeepAlive keeps this wrapper from being finalized, and its native attribute freed,
        /// before the read finishes.
        /// </summary>
        public TriAttributeValueWrapper.AttibuteValueType DefaultType {
            get {
                TriAttributeValueWrapper.AttibuteValueType type;
                type = m_definition.GetDefaultValue().GetType();
                System.GC.KeepAlive(this);
                return type;
            }
        }
        /// <summary>
        /// Reads the default as a double. Like the other Default properties, it does not check
        /// DefaultType first, so the result for a non-numeric default is whatever AsDouble gives.
        /// </summary>
        public double DefaultDoubleValue {
            get {
                double value;
                value = m_definition.GetDefaultValue().AsDouble();
                System.GC.KeepAlive(this);
                return value;
            }
        }
        public string DefaultStringValue {
            get {
                string value;
                value = m_definition.GetDefaultValue().AsString();
                System.GC.KeepAlive(this);
                return value;
            }
        }
        /// <summary>
        /// The getter's bool is marshalled as a single byte (U1). Its value comes from IsDefault on
        /// a freshly fetched default value.
        /// </summary>
        public bool HasDefaultValue {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                bool isDefault;
                isDefault = m_definition.GetDefaultValue().IsDefault();
                System.GC.KeepAlive(this);
                return isDefault;
            }
        }
        /// <summary>
        /// The native attribute is released before its 72 bytes are deleted, and the pointer is
        /// then zeroed, so a repeated CleanUp skips that step. The definition wrapper is disposed
        /// and nulled the same way, so it too is handled only once.
        /// </summary>
        protected unsafe void CleanUp() {
            TriAttributeDefinitionWrapper definition;
            TriStore.CMMTriAttribute* attribute;
            if ((attribute = m_instance) != default(TriStore.CMMTriAttribute*)) {
                Module1.AttributeRelease(attribute);
                Module1.delete((void*)attribute, 72ul);
                m_instance = (TriStore.CMMTriAttribute*)0;
            }
            if ((definition = m_definition) != null) {
                definition.Dispose();
                m_definition = null;
            }
        }
        /// <summary>
        /// disposing is true when called from Dispose() and false from a finalizer; both paths end
        /// in CleanUp.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing)
                CleanUp();
            else {
                ReleaseOnFinalize();
            }
        }
        /// <summary>
        /// SuppressFinalize after Dispose(true) keeps a later finalizer from cleaning up a second
        /// time. KeepAlive holds the object until both calls have run.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
    /// <summary>
    /// Immutable triple of point indices. The fields are set only by the internal constructor and
    /// read through One, Two and Three.
    /// </summary>
    public class TriStoreTriangle {
        private int m_p1;
        private int m_p2;
        private int m_p3;
        internal TriStoreTriangle(int p1, int p2, int p3) {
            m_p1 = p1;
            m_p2 = p2;
            m_p3 = p3;
        }
        /// <summary>
        /// Combines the indices as (p1 * 397 + p2) * 397 + p3, since int.GetHashCode returns the
        /// value itself. For (1, 2, 3): 1, then 2 + 1 * 397 = 399, then 3 + 399 * 397 = 158406.
        /// Overflow wraps in the default unchecked context. Order counts, so (3, 2, 1) gives 473622
        /// instead.
        /// </summary>
        public override int GetHashCode() {
            int hash, last, value;
            value = m_p1; 
            hash = value.GetHashCode();
            value = m_p2;
            hash = value.GetHashCode() + hash * 397;
            last = m_p3;
            return last.GetHashCode() + hash * 397;
        }
        public int One {
            get {
                return m_p1;
            }
        }
        public int Two {
            get {
                return m_p2;
            }
        }
        public int Three {
            get {
                return m_p3;
            }
        }
    }
    /// <summary>
    /// Immutable x, y, z coordinate triple; only code inside the assembly can create one.
    /// </summary>
    public class TriStorePoint {
        private double m_x;
        private double m_y;
        private double m_z;
        internal TriStorePoint(double x, double y, double z) {
            m_x = x;
            m_y = y;
            m_z = z;
        }
        /// <summary>
        /// Mixes the three doubles' hash codes with the same multiply-by-397 chain as
        /// TriStoreTriangle, taking X first, then Y, then Z.
        /// </summary>
        public override int GetHashCode() {
            int hash;
            double last, value;
            value = m_x;
            hash = value.GetHashCode();
            value = m_y;
            hash = value.GetHashCode() + hash * 397;
            last = m_z;
            return last.GetHashCode() + hash * 397;
        }
        public double X {
            get {
                return m_x;
            }
        }
        public double Y {
            get {
                return m_y;
            }
        }
        public double Z {
            get {
                return m_z;
            }
        }
    }
    public partial class TriangulationWrapper : System.IDisposable {
        /// <summary>
        /// Points at a 1232-byte native triangulation allocated in the constructor. The members
        /// below pass this pointer to Module1 functions, and it is null after CleanUp.
        /// </summary>
        protected unsafe TriStore.Triangulation* m_instance;
        /// <summary>
        /// Raw pointer with no KeepAlive, so callers must keep the wrapper reachable while they use
        /// it.
        /// </summary>
        internal unsafe TriStore.Triangulation* Instance {
            get {
                return m_instance;
            }
        }
        /// <summary>
        /// The 1232 bytes are allocated first and the triangulation is constructed into them. If
        /// construction throws, constructed is still false, so the finally block deletes the memory
        /// before the exception leaves. When Module1.@new returns null, the wrapper keeps a null
        /// pointer instead of throwing.
        /// </summary>
        public unsafe TriangulationWrapper() {
            TriStore.Triangulation* memory;
            TriStore.Triangulation* triangulation;
            bool constructed;
            memory = (TriStore.Triangulation*)Module1.@new(1232ul);
            constructed = false;
            try {
                if (memory != null)
                    triangulation = Module1.TriangulationConstruct(memory, null);
                else
                    triangulation = null;
                constructed = true;
            } finally {
                if (!constructed)
                    Module1.delete((void*)memory, 1232ul);
            }
            m_instance = triangulation;
        }
        /// <summary>
        /// GC.KeepAlive after the native call keeps this wrapper reachable until the call returns.
        /// Without it, the finalizer could run during the call and free the triangulation in use.
        /// The same pattern follows each native call in this class.
        /// </summary>
        public unsafe void SetColour(uint colour) {
            Module1.TriangulationSetColour(m_instance, colour);
            System.GC.KeepAlive(this);
        }
        public unsafe void SetAccuracy(int nAccuracy) {
            Module1.TriangulationSetAccuracy(m_instance, nAccuracy);
            System.GC.KeepAlive(this);
        }
        public unsafe void SetDTMPlane(int nDTMPlane) {
            Module1.TriangulationSetDtmPlane(m_instance, nDTMPlane);
            System.GC.KeepAlive(this);
        }
        /// <summary>
        /// Maps the managed enum through LanbedexObjectDescription.GetValidationEnum to an int
        /// before casting to the native state type, so the two enums need not share values. The int
        /// overload below skips this mapping and casts directly.
        /// </summary>
        public unsafe void SetValidationState(LanbedexObjectDescription.TriangulationValidationState validationState) {
            TriStore.Triangulation* triangulation;
            int state;
            triangulation = m_instance;
            state = LanbedexObjectDescription.GetValidationEnum(validationState);
            Module1.TriangulationSetValidationState(triangulation, (TriStore.EMmTriangulationValidationState)state);
            System.GC.KeepAlive(this);
        }
        public unsafe void SetValidationState(int state) {
            Module1.TriangulationSetValidationState(m_instance, (TriStore.EMmTriangulationValidationState)state);
            System.GC.KeepAlive(this);
        }
        /// <summary>
        /// Uses the same enum mapping as SetValidationState but calls the native Add function in
        /// place of the Set one.
        /// </summary>
        public unsafe void AddValidationState(LanbedexObjectDescription.TriangulationValidationState validationState) {
            TriStore.Triangulation* triangulation;
            int state;
            triangulation = m_instance;
            state = LanbedexObjectDescription.GetValidationEnum(validationState);
            Module1.TriangulationAddValidationState(triangulation, (TriStore.EMmTriangulationValidationState)state);
            System.GC.KeepAlive(this);
        }
        public unsafe double GetVolume() {
            double volume;
            volume = Module1.TriangulationGetVolume(m_instance);
            System.GC.KeepAlive(this);
            return volume;
        }
        public unsafe uint GetColour() {
            uint colour;
            colour = Module1.TriangulationGetColour(m_instance);
            System.GC.KeepAlive(this);
            return colour;
        }
        public unsafe int GetAccuracy() {
            int accuracy;
            accuracy = Module1.TriangulationGetAccuracy(m_instance);
            System.GC.KeepAlive(this);
            return accuracy;
        }
        public unsafe int GetDTMPlane() {
            int plane;
            plane = Module1.TriangulationGetDtmPlane(m_instance);
            System.GC.KeepAlive(this);
            return plane;
        }
        /// <summary>
        /// Returns the native state as a raw int, which matches the int overload of
        /// SetValidationState rather than the managed enum.
        /// </summary>
        public unsafe int GetValidationState() {
            TriStore.EMmTriangulationValidationState state;
            state = Module1.TriangulationGetValidationState(m_instance);
            System.GC.KeepAlive(this);
            return (int)state;
        }
        public unsafe double GetSurfaceArea() {
            double area;
            area = Module1.TriangulationGetSurfaceArea(m_instance);
            System.GC.KeepAlive(this);
            return area;
        }
        public unsafe double GetPlanSilhouetteArea() {
            double area;
            area = Module1.TriangulationGetSilhouetteArea(m_instance);
            System.GC.KeepAlive(this);
            return area;
        }
        public unsafe void SetVolumeAndSurfaceArea(double dVolume, double dSurfaceArea) {
            Module1.TriangulationSetVolumeAndSurfaceArea(m_instance, dVolume, dSurfaceArea);
            System.GC.KeepAlive(this);
        }
        public unsafe void SetPlanSilhouetteArea(double dSilhouetteArea) {
            Module1.TriangulationSetSilhouetteArea(m_instance, dSilhouetteArea);
            System.GC.KeepAlive(this);
        }
        /// <summary>
        /// Arguments go min then max for each axis in X, Y, Z order and are passed unchanged to
        /// Module1.TriangulationSetBounds. A min greater than its max is not checked here.
        /// </summary>
        public unsafe void SetExtents(double dXMinimum, double dXMaximum, double dYMinimum, double dYMaximum, double dZMinimum, double dZMaximum) {
            Module1.TriangulationSetBounds(m_instance, dXMinimum, dXMaximum, dYMinimum, dYMaximum, dZMinimum, dZMaximum);
            System.GC.KeepAlive(this);
        }
        public unsafe void SetExtentsValid([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool valid) {
            Module1.TriangulationSetExtentsValid(m_instance, valid);
            System.GC.KeepAlive(this);
        }
        /// <summary>
        /// Reads the point count once, then calls GetPoint for each index from 0 to count - 1, so
        /// the list is a copy that later edits do not change. A count of zero or less skips the
        /// loop and returns an empty list. For a count of 3 the calls are GetPoint(0), GetPoint(1),
        /// GetPoint(2).
        /// </summary>
        public unsafe System.Collections.Generic.IList<TriStorePoint> GetPoints() {
            int index, count;
            System.Collections.Generic.List<TriStorePoint> points;
            points = new System.Collections.Generic.List<TriStorePoint>();
            count = Module1.TriangulationGetPointCount(m_instance);
            index = default;
            if (0 < count) {
                do {
                    points.Add(GetPoint(index));
                    index += 1;
                } while (index < count);
            }
            System.GC.KeepAlive(this);
            return points;
        }
        /// <summary>
        /// Same copy-by-index pattern as GetPoints, using the triangle count and GetTriangle.
        /// </summary>
        public unsafe System.Collections.Generic.IList<TriStoreTriangle> GetTriangles() {
            int index, count;
            System.Collections.Generic.List<TriStoreTriangle> triangles;
            triangles = new System.Collections.Generic.List<TriStoreTriangle>();
            count = Module1.TriangulationGetTriangleCount(m_instance);
            index = default;
            if (0 < count) {
                do {
                    triangles.Add(GetTriangle(index));
                    index += 1;
                } while (index < count);
            }
            System.GC.KeepAlive(this);
            return triangles;
        }
        /// <summary>
        /// Asks the native side each time, so the value can differ from the length of a list
        /// returned earlier by GetTriangles.
        /// </summary>
        public unsafe int GetTrianglesSize() {
            int count;
            count = Module1.TriangulationGetTriangleCount(m_instance);
            System.GC.KeepAlive(this);
            return count;
        }
        public unsafe int GetPointsSize() {
            int count;
            count = Module1.TriangulationGetPointCount(m_instance);
            System.GC.KeepAlive(this);
            return count;
        }
        /// <summary>
        /// Copies Z, Y and X out of the point and adds them as one vertex. The returned id is
        /// whatever Module1.TriangulationAddVertex yields.
        /// </summary>
        public unsafe int AddPoint(TriStorePoint point) {
            int id;
            double x, z, y;
            z = point.Z;
            y = point.Y;
            x = point.X;
            id = Module1.TriangulationAddVertex(m_instance, x, y, z);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
            return id;
        }
        /// <summary>
        /// Same native call as AddPoint, without building a TriStorePoint first.
        /// </summary>
        public unsafe int AddPointXYZ(double dX, double dY, double dZ) {
            int id;
            id = Module1.TriangulationAddVertex(m_instance, dX, dY, dZ);
            System.GC.KeepAlive(this);
            return id;
        }
        public unsafe void ModifyPointXYZ(int nPtId, double dX, double dY, double dZ) {
            Module1.TriangulationSetVertex(m_instance, nPtId, dX, dY, dZ);
            System.GC.KeepAlive(this);
        }
        public unsafe void InsertPointXYZ(int nPtId, double dX, double dY, double dZ) {
            Module1.TriangulationInsertVertex(m_instance, nPtId, dX, dY, dZ);
            System.GC.KeepAlive(this);
        }
        public unsafe void DeletePoint(int nPtId) {
            Module1.TriangulationDeleteVertex(m_instance, nPtId);
            System.GC.KeepAlive(this);
        }
        /// <summary>
        /// Passes the count and the resize flag straight through; resize is marshalled as a
        /// one-byte bool.
        /// </summary>
        public unsafe void ReservePointMemory(int points, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool resize) {
            Module1.TriangulationReservePoints(m_instance, points, resize);
            System.GC.KeepAlive(this);
        }
        public unsafe int AddTriangleFace(int nPtId0, int nPtId1, int nPtId2) {
            int id;
            id = Module1.TriangulationAddTriangle(m_instance, nPtId0, nPtId1, nPtId2);
            System.GC.KeepAlive(this);
            return id;
        }
        /// <summary>
        /// Sends the triangle's One, Two and Three, in that order, as the three point ids to the
        /// same native call as the int overload.
        /// </summary>
        public unsafe int AddTriangleFace(TriStoreTriangle triangle) {
            int id;
            int one, two, three;
            three = triangle.Three;
            two = triangle.Two;
            one = triangle.One;
            id = Module1.TriangulationAddTriangle(m_instance, one, two, three);
            System.GC.KeepAlive(this);
            System.GC.KeepAlive(this);
            return id;
        }
        public unsafe void ModifyTriangleFace(int nTriId, int nPtId0, int nPtId1, int nPtId2) {
            Module1.TriangulationModifyTriangle(m_instance, nTriId, nPtId0, nPtId1, nPtId2);
            System.GC.KeepAlive(this);
        }
        public unsafe void InsertTriangleFace(int nTriId, int nPtId0, int nPtId1, int nPtId2) {
            Module1.TriangulationInsertTriangle(m_instance, nTriId, nPtId0, nPtId1, nPtId2);
            System.GC.KeepAlive(this);
        }
        public unsafe void DeleteTriangle(int nTriId) {
            Module1.TriangulationDeleteTriangle(m_instance, nTriId);
            System.GC.KeepAlive(this);
        }
        public unsafe void ReserveTriangleMemory(int tris, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool resize) {
            Module1.TriangulationReserveTriangles(m_instance, tris, resize);
            System.GC.KeepAlive(this);
        }
        /// <summary>
        /// Triangles are deleted before points, so no triangle is left when point deletion starts.
        /// Each loop deletes index 0 exactly as many times as the count read before it. That relies
        /// on each deletion moving the later entries down: with 3 triangles, index 0 is deleted
        /// three times.
        /// </summary>
        public unsafe void ClearTriangulationGeometry() {
            int remainingPoints, remaining, triangleCount;
            triangleCount = Module1.TriangulationGetTriangleCount(m_instance);
            if (0 < triangleCount) {
                remaining = triangleCount;
                do {
                    Module1.TriangulationDeleteTriangle(m_instance, 0);
                    remaining -= 1;
                } while (remaining != 0);
            }
            remaining = Module1.TriangulationGetPointCount(m_instance);
            if (0 < remaining) {
                remainingPoints = remaining;
                do {
                    Module1.TriangulationDeleteVertex(m_instance, 0);
                    remainingPoints -= 1;
                } while (remainingPoints != 0);
            }
            System.GC.KeepAlive(this);
        }
        /// <summary>
        /// Releases the native triangulation, deletes the same 1232 bytes the constructor
        /// allocated, and zeroes the pointer so any later call skips both steps.
        /// </summary>
        protected unsafe void CleanUp() {
            TriStore.Triangulation* triangulation;
            if ((triangulation = m_instance) != default(TriStore.Triangulation*)) {
                Module1.TriangulationRelease(triangulation);
                Module1.delete((void*)triangulation, 1232ul);
                m_instance = (TriStore.Triangulation*)0;
            }
        }
        /// <summary>
        /// Explicit dispose and finalization both run CleanUp.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing)
                CleanUp();
            else {
                CleanUp();
            }
        }
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
    public partial class TriangulationAttributeWrapper : System.IDisposable {
        /// <summary>
        /// Native attribute pointer; CleanUp runs on both dispose paths.
        /// </summary>
        protected unsafe TriStore.CTriangulationAttribute* m_instance;
        internal unsafe TriStore.CTriangulationAttribute* Instance {
            get {
                return m_instance;
            }
        }
        /// <summary>
        /// Finalizer path of Dispose, running the same CleanUp as the explicit path.
        /// </summary>
        private void ReleaseOnFinalize() {
            CleanUp();
        }
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing)
                CleanUp();
            else {
                ReleaseOnFinalize();
            }
        }
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
}
public sealed partial class NativeHandle : System.IDisposable {
    /// <summary>
    /// Raw pointer to the handle's native data. op_MemberSelection reads its first pointer-sized
    /// slot as the tristore.
    /// </summary>
    private unsafe std.NativeHandleData* pPtr;
    /// <summary>
    /// Acts like -&gt; on the handle: it treats pPtr as the address of a CMMTristore pointer and
    /// returns the pointer stored there.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public unsafe TriStore.CMMTristore* op_MemberSelection() {
        TriStore.CMMTristore* tristore;
        tristore = *(TriStore.CMMTristore**)pPtr;
        System.GC.KeepAlive(this);
        return tristore;
    }
    /// <summary>
    /// Both paths run Cleanup, whether the handle is disposed or finalized.
    /// </summary>
    protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
        if (disposing)
            Cleanup();
        else {
            Cleanup();
        }
    }
    public void Dispose() {
        Dispose(true);
        System.GC.SuppressFinalize(this);
        System.GC.KeepAlive(this);
    }
    /// <summary>
    /// Passes pPtr to Module1.NativeHandleReset; the pPtr field itself stays as it is.
    /// </summary>
    public unsafe void reset() {
        Module1.NativeHandleReset(pPtr);
        System.GC.KeepAlive(this);
    }
    /// <summary>
    /// Returns the raw pointer with no KeepAlive, so the caller must keep this handle reachable
    /// while using it.
    /// </summary>
    public unsafe std.NativeHandleData* get() {
        return pPtr;
    }
}
namespace SoldeTec {
    public partial class TriStoreWrapper : System.IDisposable {
        /// <summary>
        /// Readonly handle used by this wrapper. Only the explicit dispose path disposes it.
        /// </summary>
        protected readonly NativeHandle m_instance;
        protected int m_update;
        /// <summary>
        /// Fills the ref parameter with a new NativeHandle built from m_instance, so the caller
        /// gets a separate NativeHandle object and not this field.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal void get_Instance(ref NativeHandle instance) {
            NativeHandle handle;
            handle = new NativeHandle(m_instance);
            instance = handle;
            return;
        }
        /// <summary>
        /// The DataOnly overloads pass false as LoadTriangulation's second argument, and the plain
        /// GetTriangulation overloads pass true.
        /// </summary>
        public TriangulationWrapper GetTriangulationDataOnly(string name) {
            return LoadTriangulation(name, false);
        }
        public TriangulationWrapper GetTriangulationDataOnly(int id) {
            return LoadTriangulation(id, false);
        }
        public TriangulationWrapper GetTriangulation(string name) {
            return LoadTriangulation(name, true);
        }
        public TriangulationWrapper GetTriangulation(int id) {
            return LoadTriangulation(id, true);
        }
        /// <summary>
        /// Short overload that passes null for the trailing string argument. The bool result is
        /// marshalled as one byte.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool AddUserAttribute(string name, LanbedexObjectDescription.AttributeDefinitionType spryType, int precision, LanbedexObjectDescription.AttributeFormatType formatType) {
            return AddUserAttribute(name, spryType, precision, formatType, (string)null);
        }
        private void ReleaseOnDispose() {
            CleanUp();
        }
        private void ReleaseOnFinalize() {
            CleanUp();
        }
        /// <summary>
        /// On explicit dispose CleanUp runs first, and m_instance is disposed in a finally, so the
        /// handle is disposed even if CleanUp throws. The finalizer path runs only CleanUp and
        /// leaves m_instance alone, because other managed objects may already be finalized when a
        /// finalizer runs.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                try {
                    ReleaseOnDispose();
                } finally {
                    m_instance.Dispose();
                }
            } else {
                ReleaseOnFinalize();
            }
        }
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
}
namespace TriStore {
    /// <summary>
    /// 72-byte opaque native attribute block, the same size TriAttributeWrapper deletes in its
    /// CleanUp.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 72)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    public struct CMMTriAttribute {
        private long _opaque;
        /// <summary>
        /// Runs only Module1.AttributeRelease. The 72 bytes are freed separately, as
        /// TriAttributeWrapper.CleanUp does with Module1.delete.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void ReleaseAttribute(CMMTriAttribute* attribute) {
            Module1.AttributeRelease(attribute);
        }
    }
}
namespace vc.cppcli.attributes.i {
    /// <summary>
    /// Same empty assembly attribute as above; the name argument is dropped.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute {
        public CppInlineNamespaceAttribute(string name) {
        }
    }
}
namespace vc.cppcli.attributes.l {
    /// <summary>
    /// Another no-data assembly attribute with a discarded name.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute {
        public CppInlineNamespaceAttribute(string name) {
        }
    }
}
namespace vc.cppcli.attributes.ak {
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute {
        public CppInlineNamespaceAttribute(string name) {
        }
    }
}
namespace vc.cppcli.attributes.q {
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute {
        public CppInlineNamespaceAttribute(string name) {
        }
    }
}
namespace vc.cppcli.attributes.aa {
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute {
        public CppInlineNamespaceAttribute(string name) {
        }
    }
}
namespace vc.cppcli.attributes.ah {
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute {
        public CppInlineNamespaceAttribute(string name) {
        }
    }
}
namespace vc.cppcli.attributes.j {
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute {
        public CppInlineNamespaceAttribute(string name) {
        }
    }
}
namespace msclr.interop {
    /// <summary>
    /// Base of the marshaling helpers below; the static _Needs_Context flag starts as true.
    /// </summary>
    internal class context_node_base {
        public context_node_base() {}
        public static bool _Needs_Context = true;
    }
    /// <summary>
    /// Holds a native byte pointer that both dispose paths pass to Module1.ReleaseMemoryBlock.
    /// </summary>
    internal class NativeBuffer : context_node_base, System.IDisposable {
        private unsafe sbyte* _ptr;
        private unsafe void ReleaseOnFinalize() {
            Module1.ReleaseMemoryBlock((void*)_ptr);
            System.GC.KeepAlive(this);
        }
        protected virtual unsafe void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                Module1.ReleaseMemoryBlock((void*)_ptr);
                System.GC.KeepAlive(this);
            } else {
                ReleaseOnFinalize();
            }
        }
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
    internal partial class StringMarshaler : context_node_base, System.IDisposable {
        /// <summary>
        /// Address of the unmanaged UTF-16 copy made in the constructor; both dispose paths call
        /// FreeHandle.
        /// </summary>
        private nint _ip;
        /// <summary>
        /// Copies the string with Marshal.StringToHGlobalUni, which adds a terminating null char
        /// and gives zero for a null string, then writes that address to *_to_object. The caller
        /// gets the pointer, but this object keeps _ip for FreeHandle.
        /// </summary>
        public unsafe StringMarshaler(char** _to_object, string _from_object) {
            nint handle;
            handle = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(_from_object);
            _ip = handle;
            *_to_object = (char*)_ip.ToPointer();
            System.GC.KeepAlive(this);
        }
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing)
                FreeHandle();
            else {
                FreeHandle();
            }
        }
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
    /// <summary>
    /// Collects objects made during one marshaling scope in _clean_up_list and disposes them
    /// together.
    /// </summary>
    internal class marshal_context : System.IDisposable {
        internal readonly System.Collections.Generic.LinkedList<object> _clean_up_list;
        public marshal_context() {
            _clean_up_list = new System.Collections.Generic.LinkedList<object>();
            return;
        }
        /// <summary>
        /// Walks the list front to back and disposes each entry that implements IDisposable,
        /// passing over the rest. The entries stay in the list afterwards.
        /// </summary>
        private void DisposeEntries() {
            System.Collections.Generic.LinkedList<object>.Enumerator enumerator;
            System.IDisposable disposable;
            enumerator = _clean_up_list.GetEnumerator();
            if (enumerator.MoveNext()) {
                do {
                    disposable = enumerator.Current as System.IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                } while (enumerator.MoveNext());
            }
        }
        /// <summary>
        /// Only the explicit path disposes entries. A finalizer call does nothing, since the
        /// entries are managed objects that may already be finalized.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing)
                DisposeEntries();
        }
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
namespace std {
    /// <summary>
    /// 64-byte opaque native storage block; as with the other opaque structs, one long is declared
    /// and Size sets the length.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [System.Runtime.CompilerServices.UnsafeValueType]
    internal struct NativeStorage {
        private long _opaque;
        /// <summary>
        /// Reinterprets the storage pointer as a NativeBlock pointer and passes it to
        /// Module1.NativeBlockRelease; no memory is freed here.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void ReleaseBlock(NativeStorage* storage) {
            Module1.NativeBlockRelease((NativeBlock*)storage);
        }
    }
}
namespace vc.cppcli.attributes.al {
    /// <summary>
    /// Another empty assembly attribute whose name argument is discarded.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute {
        public CppInlineNamespaceAttribute(string name) {
        }
    }
}
namespace vc.cppcli.attributes.aj {
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute {
        public CppInlineNamespaceAttribute(string name) {
        }
    }
}
namespace b {
    /// <summary>
    /// Plain exception with a message constructor, a message-plus-inner constructor and a
    /// serialization constructor.
    /// </summary>
    [System.Serializable]
    internal class Exception : System.Exception {
        protected Exception(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        public Exception(string message, System.Exception innerException) : base(message, innerException) { }
        public Exception(string message) : base(message) { }
    }
    /// <summary>
    /// Base for errors raised while the module loads. Nested is the fixed text for a second failure
    /// that followed the primary one.
    /// </summary>
    [System.Serializable]
    internal class ModuleLoadException : System.Exception {
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";
        protected ModuleLoadException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        public ModuleLoadException(string message, System.Exception innerException) : base(message, innerException) { }
        public ModuleLoadException(string message) : base(message) { }
    }
    [System.Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException {
        /// <summary>
        /// Placeholders: {0} is the exception type, {1} its message, {2} the inner (primary)
        /// exception text, {3} the nested exception text.
        /// </summary>
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
        /// <summary>
        /// Second exception kept beside InnerException and carried through serialization under the
        /// key NestedException.
        /// </summary>
        private System.Exception _nestedException;
        /// <summary>
        /// Reads back what GetObjectData stored. The key and the Exception type must match the ones
        /// written there, since GetValue throws when the key is absent.
        /// </summary>
        protected ModuleLoadExceptionHandlerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
            string key;
            System.Type type;
            type = typeof(System.Exception);
            key = "NestedException";
            NestedException = (System.Exception)(object)info.GetValue(key, type);
            System.GC.KeepAlive(this);
        }
        public ModuleLoadExceptionHandlerException(string message, System.Exception innerException, System.Exception nestedException) : base(message, innerException) {
            NestedException = nestedException;
        }
        public System.Exception NestedException {
            get {
                return _nestedException;
            }
            set {
                _nestedException = value;
            }
        }
        /// <summary>
        /// Builds the text from formatString and turns each null part into an empty string first.
        /// With no inner and no nested exception, both start and end markers still appear around
        /// empty lines.
        /// </summary>
        public override string ToString() {
            object[] args;
            string nestedText, innerText;
            if (InnerException != null)
                innerText = InnerException.ToString();
            else
                innerText = string.Empty;
            if (NestedException != null)
                nestedText = NestedException.ToString();
            else
                nestedText = string.Empty;
            args = new object[4];
            string nestedPart, innerPart, messagePart;
            System.Type type;
            type = GetType();
            args[0] = type;
            if (Message != null)
                messagePart = Message;
            else
                messagePart = string.Empty;
            args[1] = messagePart;
            if (innerText != null)
                innerPart = innerText;
            else
                innerPart = string.Empty;
            args[2] = innerPart;
            if (nestedText != null)
                nestedPart = nestedText;
            else
                nestedPart = string.Empty;
            args[3] = nestedPart;
            string result;
            result = string.Format(formatString, args);
            System.GC.KeepAlive(this);
            return result;
        }
        /// <summary>
        /// Adds NestedException, typed as System.Exception, after the base data and under the same
        /// key the serialization constructor reads. A null nested exception is stored as null.
        /// </summary>
        [System.Security.SecurityCritical]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            System.Exception nested;
            base.GetObjectData(info, context);
            System.Type type;
            type = typeof(System.Exception);
            nested = NestedException;
            info.AddValue("NestedException", (object)nested, type);
            System.GC.KeepAlive(this);
        }
    }
    /// <summary>
    /// Process-wide stack of cleanup handlers. Handlers pushed with AddHandler run newest first
    /// when the domain unloads or the process exits, all under one static lock.
    /// </summary>
    internal class ModuleUninitializer : System.Collections.Stack {
        /// <summary>
        /// Created in the static constructor before the singleton, so the lock exists before any
        /// handler can be added.
        /// </summary>
        private static object @lock;
        internal static ModuleUninitializer _ModuleUninitializer;
        [System.Security.SecuritySafeCritical]
        internal void AddHandler(System.EventHandler handler) {
            bool lockTaken;
            lockTaken = false;
            // With the lockTaken pattern, the finally exits the monitor only when Enter actually
            // took it. PrepareDelegate prepares the handler in advance so it is ready to run at
            // unload time.
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                System.Threading.Monitor.Enter(@lock, ref lockTaken);
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            } finally {
                if (lockTaken)
                    System.Threading.Monitor.Exit(@lock);
            }
        }
        [System.Security.SecurityCritical]
        static ModuleUninitializer() {
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }
        /// <summary>
        /// The singleton subscribes one delegate to both DomainUnload and ProcessExit.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        private ModuleUninitializer() {
            System.EventHandler handler;
            handler = new System.EventHandler(SingletonDomainUnload);
            System.AppDomain.CurrentDomain.DomainUnload += handler;
            System.AppDomain.CurrentDomain.ProcessExit += handler;
        }
        [System.Runtime.ConstrainedExecution.PrePrepareMethod]
        [System.Security.SecurityCritical]
        private void SingletonDomainUnload(object source, System.EventArgs arguments) {
            System.Collections.IEnumerator enumerator;
            System.IDisposable disposable;
            bool lockTaken;
            lockTaken = false;
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                System.Threading.Monitor.Enter(@lock, ref lockTaken);
                enumerator = GetEnumerator();
                try {
                    while (enumerator.MoveNext()) {
                        ((System.EventHandler)enumerator.Current).Invoke(source, arguments);
                    }
                } finally {
                    disposable = enumerator as System.IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
            } finally {
                if (lockTaken)
                    System.Threading.Monitor.Exit(@lock);
            }
        }
    }
    /// <summary>
    /// Only a parameterless and a serialization constructor exist, so it carries the default
    /// message.
    /// </summary>
    [System.Serializable]
    internal class OpenMPWithMultipleAppdomainsException : System.Exception {
        protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        public OpenMPWithMultipleAppdomainsException() { }
    }
}
namespace vc.cppcli.attributes.v {
    /// <summary>
    /// One more empty assembly attribute; the name is not stored.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute {
        public CppInlineNamespaceAttribute(string name) {
        }
    }
}
namespace vc.cppcli.attributes.u {
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute {
        public CppInlineNamespaceAttribute(string name) {
        }
    }
}
namespace vc.cppcli.attributes.ag {
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute {
        public CppInlineNamespaceAttribute(string name) {
        }
    }
}
namespace vc.cppcli.attributes.w {
    [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : System.Attribute {
        public CppInlineNamespaceAttribute(string name) {
        }
    }
}
/// <summary>
/// Opaque native record of 118 bytes: one long is declared and Size sets the full length.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 118)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueRecordA {
    private long _opaque;
}
/// <summary>
/// Same opaque pattern, 122 bytes.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 122)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueRecordB {
    private long _opaque;
}
/// <summary>
/// Same opaque pattern, 133 bytes.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 133)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueRecordC {
    private long _opaque;
}
/// <summary>
/// Same opaque pattern, 146 bytes.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 146)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueRecordD {
    private long _opaque;
}
