/*
 * Holds a list of named expressions, each with its position, compiled form, generated code and
 * error flag, plus one shared base code file; the class only stores these and has no logic of its
 * own.
 */
using Lanbedex.Importers.Common.Misc;
using static Lanbedex.Importers.Common.Misc.RoslynScripting;

using System;
using System.Collections.Generic;

namespace Lanbedex.Importers.Surpac.BlockModel.CalculatedExpression
{
    internal class ExpressionGenerator
    {
        public List<SingleGen> Expressions { get; } = new List<SingleGen>();
        public CodeFile BaseClass { get; set; }

        /// <summary>
        /// One entry per expression; Index, CompiledExpression, Code and IsError are plain settable
        /// values that nothing here fills in or checks.
        /// </summary>
        public class SingleGen
        {
            public string Name { get; set; }
            public string Expression { get; set; }
            public int Index { get; set; }
            public SurpacExpression CompiledExpression { get; set; }
            public CodeFile Code { get; set; }
            public bool IsError { get; set; }
        }
    }
}
