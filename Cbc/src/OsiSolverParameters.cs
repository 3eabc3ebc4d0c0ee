// The native solver's parameter enums, as COIN-OR Osi's OsiSolverParameters.hpp declares them.

internal enum OsiIntParam
{
    OsiMaxNumIteration = 0,
    OsiMaxNumIterationHotStart,
    OsiNameDiscipline,
    OsiLastIntParam
}

internal enum OsiDblParam
{
    OsiDualObjectiveLimit = 0,
    OsiPrimalObjectiveLimit,
    OsiDualTolerance,
    OsiPrimalTolerance,
    OsiObjOffset,
    OsiLastDblParam
}

internal enum OsiStrParam
{
    OsiProbName = 0,
    OsiSolverName,
    OsiLastStrParam
}

internal enum OsiHintParam
{
    OsiDoPresolveInInitial = 0,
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
    OsiHintIgnore = 0,
    OsiHintTry,
    OsiHintDo,
    OsiForceDo
}

/// <summary>
/// The native solver's model; only handled through pointers.
/// </summary>
internal struct CbcModel
{
}
