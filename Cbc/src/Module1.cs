/*
 * Translates values between the managed COIN wrapper types and the native solver types in the
 * global namespace. InvokeCallBack is how native code reaches the user's managed callback, and it
 * wraps the raw model pointer before each call. The ToNative overloads map each managed Osi
 * parameter enum member to the native member of the same name through an explicit switch rather
 * than an integer cast, so the two enums need not share numeric values. ToManaged does the reverse
 * for hint strength. Any value without a case throws ArgumentException instead of passing through.
 */
using System;

internal static unsafe class Module1
{
    /// <summary>
    /// When no callback is registered, this returns 0 without touching the model. Otherwise a new
    /// managed COIN.CbcModel wraps the pointer on every call. The callback's int result goes back
    /// to native code unchanged, and whereFrom is passed through as given.
    /// </summary>
    internal static int InvokeCallBack(CbcModel* model, int whereFrom)
    {
        if (COIN.CbcSolver.CallBack != null)
        {
            COIN.CbcModel managedModel = new COIN.CbcModel(model);
            return COIN.CbcSolver.CallBack.Invoke(managedModel, whereFrom);
        }
        return 0;
    }

    /// <summary>
    /// Each case returns the native member with the same name. Leaving the switch means key matched
    /// no case. For example, (COIN.OsiStrParam)99 reaches the throw with "99" as the exception's
    /// second argument.
    /// </summary>
    internal static global::OsiStrParam ToNative(COIN.OsiStrParam key)
    {
        switch (key)
        {
            case COIN.OsiStrParam.OsiProbName:
                return global::OsiStrParam.OsiProbName;
            case COIN.OsiStrParam.OsiSolverName:
                return global::OsiStrParam.OsiSolverName;
            case COIN.OsiStrParam.OsiLastStrParam:
                return global::OsiStrParam.OsiLastStrParam;
        }
        int value = (int)key;
        throw new ArgumentException("Unknown OsiStrParam", value.ToString());
    }

    /// <summary>
    /// Only the five listed members map. Every other value reaches the throw, which passes
    /// key.ToString(): the member name for a defined value, or the digits for an undefined one.
    /// </summary>
    internal static global::OsiDblParam ToNative(COIN.OsiDblParam key)
    {
        switch (key)
        {
            case COIN.OsiDblParam.OsiDualObjectiveLimit:
                return global::OsiDblParam.OsiDualObjectiveLimit;
            case COIN.OsiDblParam.OsiPrimalObjectiveLimit:
                return global::OsiDblParam.OsiPrimalObjectiveLimit;
            case COIN.OsiDblParam.OsiDualTolerance:
                return global::OsiDblParam.OsiDualTolerance;
            case COIN.OsiDblParam.OsiPrimalTolerance:
                return global::OsiDblParam.OsiPrimalTolerance;
            case COIN.OsiDblParam.OsiObjOffset:
                return global::OsiDblParam.OsiObjOffset;
        }
        throw new ArgumentException("Unknown OsiDblParam", key.ToString());
    }

    /// <summary>
    /// Works like the other overloads: four listed members map by name, and anything else throws
    /// with key.ToString() as the second argument.
    /// </summary>
    internal static global::OsiIntParam ToNative(COIN.OsiIntParam key)
    {
        switch (key)
        {
            case COIN.OsiIntParam.OsiMaxNumIteration:
                return global::OsiIntParam.OsiMaxNumIteration;
            case COIN.OsiIntParam.OsiMaxNumIterationHotStart:
                return global::OsiIntParam.OsiMaxNumIterationHotStart;
            case COIN.OsiIntParam.OsiNameDiscipline:
                return global::OsiIntParam.OsiNameDiscipline;
            case COIN.OsiIntParam.OsiLastIntParam:
                return global::OsiIntParam.OsiLastIntParam;
        }
        throw new ArgumentException("Unknown OsiIntParam", key.ToString());
    }

    /// <summary>
    /// Here the throw sits in a default branch, so every path through the switch either returns or
    /// throws.
    /// </summary>
    internal static global::OsiHintParam ToNative(COIN.OsiHintParam key)
    {
        switch (key)
        {
            case COIN.OsiHintParam.OsiDoPresolveInInitial:
                return global::OsiHintParam.OsiDoPresolveInInitial;
            case COIN.OsiHintParam.OsiDoDualInInitial:
                return global::OsiHintParam.OsiDoDualInInitial;
            case COIN.OsiHintParam.OsiDoPresolveInResolve:
                return global::OsiHintParam.OsiDoPresolveInResolve;
            case COIN.OsiHintParam.OsiDoDualInResolve:
                return global::OsiHintParam.OsiDoDualInResolve;
            case COIN.OsiHintParam.OsiDoScale:
                return global::OsiHintParam.OsiDoScale;
            case COIN.OsiHintParam.OsiDoCrash:
                return global::OsiHintParam.OsiDoCrash;
            case COIN.OsiHintParam.OsiDoReducePrint:
                return global::OsiHintParam.OsiDoReducePrint;
            case COIN.OsiHintParam.OsiDoInBranchAndCut:
                return global::OsiHintParam.OsiDoInBranchAndCut;
            case COIN.OsiHintParam.OsiLastHintParam:
                return global::OsiHintParam.OsiLastHintParam;
            default:
                throw new ArgumentException("Unknown OsiHintParam", key.ToString());
        }
    }

    /// <summary>
    /// An unlisted value falls out of the switch and reaches the throw.
    /// </summary>
    internal static global::OsiHintStrength ToNative(COIN.OsiHintStrength key)
    {
        switch (key)
        {
            case COIN.OsiHintStrength.OsiHintIgnore:
                return global::OsiHintStrength.OsiHintIgnore;
            case COIN.OsiHintStrength.OsiHintTry:
                return global::OsiHintStrength.OsiHintTry;
            case COIN.OsiHintStrength.OsiHintDo:
                return global::OsiHintStrength.OsiHintDo;
            case COIN.OsiHintStrength.OsiForceDo:
                return global::OsiHintStrength.OsiForceDo;
        }
        throw new ArgumentException("Unknown OsiHintStrength", key.ToString());
    }

    /// <summary>
    /// This is the inverse of the ToNative overload for OsiHintStrength. For the four listed
    /// members, ToManaged(ToNative(x)) returns x.
    /// </summary>
    internal static COIN.OsiHintStrength ToManaged(global::OsiHintStrength key)
    {
        switch (key)
        {
            case global::OsiHintStrength.OsiHintIgnore:
                return COIN.OsiHintStrength.OsiHintIgnore;
            case global::OsiHintStrength.OsiHintTry:
                return COIN.OsiHintStrength.OsiHintTry;
            case global::OsiHintStrength.OsiHintDo:
                return COIN.OsiHintStrength.OsiHintDo;
            case global::OsiHintStrength.OsiForceDo:
                return COIN.OsiHintStrength.OsiForceDo;
        }
        // Casting to int gives the numeric value as the exception's second argument, matching the
        // style of the OsiStrParam overload.
        int value = (int)key;
        throw new ArgumentException("Unknown OsiHintStrength", value.ToString());
    }
}
