/*
 * Checks that Module1 turns the managed COIN parameter enums into the global native ones and back,
 * and refuses any value it has no mapping for with ArgumentException. It also checks that
 * Module1.InvokeCallBack hands a native model pointer to the static COIN.CbcSolver.CallBack,
 * wrapped as a COIN.CbcModel, and returns that callback's answer. The callback test sets
 * process-wide static state, so it always puts the callback back to null.
 */
using System;
using Xunit;

namespace Program.Tests.Cbc
{
    public unsafe class Module1Tests
    {
        [Fact]
        public void EachParameterMapsByNameAndAnUnlistedOneThrows()
        {
            Assert.Equal(global::OsiStrParam.OsiSolverName, Module1.ToNative(COIN.OsiStrParam.OsiSolverName));
            Assert.Equal(global::OsiDblParam.OsiObjOffset, Module1.ToNative(COIN.OsiDblParam.OsiObjOffset));
            Assert.Equal(global::OsiIntParam.OsiNameDiscipline, Module1.ToNative(COIN.OsiIntParam.OsiNameDiscipline));
            Assert.Equal(global::OsiHintParam.OsiDoInBranchAndCut, Module1.ToNative(COIN.OsiHintParam.OsiDoInBranchAndCut));
            Assert.Equal(global::OsiHintStrength.OsiForceDo, Module1.ToNative(COIN.OsiHintStrength.OsiForceDo));
            Assert.Equal(COIN.OsiHintStrength.OsiHintTry, Module1.ToManaged(global::OsiHintStrength.OsiHintTry));

            // OsiLastDblParam is a named member of the enum, yet it is refused just like the
            // out-of-range casts to 99 below.
            Assert.Throws<ArgumentException>(() => Module1.ToNative(COIN.OsiDblParam.OsiLastDblParam));
            Assert.Throws<ArgumentException>(() => Module1.ToNative((COIN.OsiStrParam)99));
            Assert.Throws<ArgumentException>(() => Module1.ToNative((COIN.OsiIntParam)99));
            Assert.Throws<ArgumentException>(() => Module1.ToNative((COIN.OsiHintParam)99));
            Assert.Throws<ArgumentException>(() => Module1.ToNative((COIN.OsiHintStrength)99));
            Assert.Throws<ArgumentException>(() => Module1.ToManaged((global::OsiHintStrength)99));
        }

        [Fact]
        public void CallBackGetsTheWrappedModelAndItsAnswerGoesBack()
        {
            // A zeroed native struct on the stack; its address stays valid for the whole method,
            // which is all InvokeCallBack needs here.
            global::CbcModel native = default;
            try
            {
                COIN.CbcSolver.CallBack = null;
                // With no callback set, the call answers 0 instead of failing.
                Assert.Equal(0, Module1.InvokeCallBack(&native, 5));

                COIN.CbcModel seen = null;
                int seenWhere = -1;
                // The lambda captures seen and seenWhere, so the asserts below can see what
                // InvokeCallBack passed in.
                COIN.CbcSolver.CallBack = (model, whereFrom) => { seen = model; seenWhere = whereFrom; return 7; };
                Assert.Equal(7, Module1.InvokeCallBack(&native, 5));
                Assert.NotNull(seen);
                Assert.Equal(5, seenWhere);
            }
            finally
            {
                // CallBack is static and shared by every test in the process, so it is cleared
                // even when an assert fails.
                COIN.CbcSolver.CallBack = null;
            }
        }
    }
}
