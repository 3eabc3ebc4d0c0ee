/*
 * Managed side of a native CBC solver binding: a callback delegate and static slot for the
 * solver's progress callback, a wrapper that holds a raw pointer to a native model, and copies of
 * the Osi parameter enums.
 */
namespace COIN
{
    internal delegate int CbcCallBack(CbcModel model, int whereFrom);

    internal static class CbcSolver
    {
        /// <summary>
        /// The handler the native solver's progress callback is passed on to.
        /// </summary>
        internal static CbcCallBack CallBack;
    }

    /// <summary>
    /// Managed wrapper around a native model.
    /// </summary>
    internal unsafe class CbcModel
    {
        /// <summary>
        /// global:: is needed because this namespace's own CbcModel class hides the native struct
        /// of the same name.
        /// </summary>
        private readonly global::CbcModel* m_model;

        internal CbcModel(global::CbcModel* model)
        {
            // Only the pointer is stored; nothing in this class frees the native model.
            m_model = model;
        }
    }

    /// <summary>
    /// Members are numbered from zero in declaration order, so their order must match the global
    /// enums of the same names for the values to agree.
    /// </summary>
    internal enum OsiIntParam
    {
        OsiMaxNumIteration,
        OsiMaxNumIterationHotStart,
        OsiNameDiscipline,
        OsiLastIntParam
    }

    internal enum OsiDblParam
    {
        OsiDualObjectiveLimit,
        OsiPrimalObjectiveLimit,
        OsiDualTolerance,
        OsiPrimalTolerance,
        OsiObjOffset,
        OsiLastDblParam
    }

    internal enum OsiStrParam
    {
        OsiProbName,
        OsiSolverName,
        OsiLastStrParam
    }

    internal enum OsiHintParam
    {
        OsiDoPresolveInInitial,
        OsiDoDualInInitial,
        OsiDoPresolveInResolve,
        OsiDoDualInResolve,
        OsiDoScale,
        OsiDoCrash,
        OsiDoReducePrint,
        OsiDoInBranchAndCut,
        OsiLastHintParam
    }

    internal enum OsiHintStrength
    {
        OsiHintIgnore,
        OsiHintTry,
        OsiHintDo,
        OsiForceDo
    }
}
