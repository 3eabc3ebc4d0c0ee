/*
 * Turns user formulas over block-model attributes into C# classes that are compiled at run time,
 * and supplies the function library those classes call. CompileExpressions writes a
 * SurpacExpressionBase class that exposes block geometry and each attribute as a property named
 * __i__. It then rewrites each formula (= to ==, and/or to && and ||, column names to those
 * properties) and screens it with IsSupportedExpression against an allowlist. The formulas that
 * pass are compiled, and each compiled instance is handed to its generator entry. Per block, a
 * caller supplies geometry and values through SetData and calls GetValue, which caches its result
 * until ClearCache; SurpacResult carries the numeric or text value.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Lanbedex.Importers.Common.Geometry;
using Lanbedex.Importers.Common.Misc;
using static Lanbedex.Importers.Common.Misc.RoslynScripting;
using Lanbedex.Importers.Surpac.BlockModel.CalculatedExpression;

namespace Lanbedex.Importers.Surpac.BlockModel.CalculatedExpression;

public abstract class SurpacExpression
{
    /// <summary>
    /// Prefix of every generated class and file name; the number after it is the formula's Index,
    /// which is read back from compiled type names and from compiler error lines.
    /// </summary>
    private const string ExpressionClassTag = "SurpacExpressionScript";

    /// <summary>
    /// Result of GetValue for the current block; generated GetValue fills it once and returns it
    /// until ClearCache sets it back to null.
    /// </summary>
    protected SurpacResult? _cachedValue;

    /// <summary>
    /// Centre and size of the current block, set by SetData; the generated _xorg, _xext and _xcen
    /// style properties derive the origin, extent and centre from these.
    /// </summary>
    protected Vertex3D BlockCentroid { get; private set; }

    protected Vertex3D BlockSize { get; private set; }

    /// <summary>
    /// Indexed by attribute position, like Data: the generated property for calculated attribute i
    /// calls GetValue on element i, so this array must line up with the attribute list given to
    /// CompileExpressions.
    /// </summary>
    protected SurpacExpression[] ComputedExpressions { get; private set; }

    /// <summary>
    /// Raw attribute values of the current block, indexed by attribute position; the generated
    /// properties convert element i to double or string on every read.
    /// </summary>
    protected object[] Data { get; private set; }

    public abstract SurpacResult GetValue();

    /// <summary>
    /// Replaces the block inputs by reference and leaves _cachedValue alone, so ClearCache is
    /// needed when moving to another block, or GetValue keeps returning the earlier result.
    /// </summary>
    public void SetData(in Vertex3D blockCentroid, in Vertex3D blockSize, SurpacExpression[] computedExpr,
        object[] attrValues)
    {
        BlockCentroid = blockCentroid;
        BlockSize = blockSize;
        ComputedExpressions = computedExpr;
        Data = attrValues;
    }

    /// <summary>
    /// Fills generator.BaseClass and, for each formula, sets either Code and later
    /// CompiledExpression, or IsError. Formulas that use unknown names are dropped before
    /// compiling; formulas that fail to compile are marked from the compiler messages, and the rest
    /// are compiled again.
    /// </summary>
    internal static void CompileExpressions(IReadOnlyList<SurpacAttribute> attrDefs, ExpressionGenerator generator)
    {
        var sb = new System.Text.StringBuilder();
        sb.AppendLine("using System;");
        sb.AppendLine("using System.Collections.Generic;");
        sb.AppendLine("using Lanbedex.Importers.Common.Geometry;");
        sb.AppendLine("using Lanbedex.Importers.Surpac.BlockModel.CalculatedExpression;");
        sb.AppendLine("using Lanbedex.Importers.Common.Misc;");
        sb.AppendLine("public abstract class SurpacExpressionBase : SurpacExpression");
        sb.AppendLine("{");
        // Origin is the lower corner: a block centred at 105 with size 10 has _xorg 100.
        sb.AppendLine("protected double _xorg => BlockCentroid.X - BlockSize.X / 2;");
        sb.AppendLine("protected double _yorg => BlockCentroid.Y - BlockSize.Y / 2;");
        sb.AppendLine("protected double _zorg => BlockCentroid.Z - BlockSize.Z / 2;");

        sb.AppendLine("protected double _xext => BlockSize.X;");
        sb.AppendLine("protected double _yext => BlockSize.Y;");
        sb.AppendLine("protected double _zext => BlockSize.Z;");

        sb.AppendLine("protected double _xcen => BlockCentroid.X;");
        sb.AppendLine("protected double _ycen => BlockCentroid.Y;");
        sb.AppendLine("protected double _zcen => BlockCentroid.Z;");

        // Pairs of lowercased column name and generated property name, e.g. ("au", "__3__") for
        // the fourth attribute.
        var attrToParam = new List<(string, string)>();
        for (var i = 0; i < attrDefs.Count; i++)
        {
            var attr = attrDefs[i];
            // Naming properties by position keeps them valid identifiers even when column names
            // contain spaces or symbols.
            var id = $"__{i}__";
            switch (attr.AttributeType)
            {
                case SurpacAttributeType.Int:
                case SurpacAttributeType.Double:
                case SurpacAttributeType.Float:
                    if (attr.Calculated)
                    {
                        // A calculated attribute reads another compiled expression, so chains of
                        // calculated attributes are evaluated on demand, and each result is cached
                        // per block by its own expression.
                        sb.AppendLine($"protected SurpacResult {id} => ComputedExpressions[{i}].GetValue(); // {SingleLine(attr.ColumnName)}");
                        attrToParam.Add((attr.ColumnName.ToLowerInvariant(), id));
                    }
                    else
                    {
                        sb.AppendLine($"protected double {id} => Convert.ToDouble(Data[{i}]); // {SingleLine(attr.ColumnName)}");
                        attrToParam.Add((attr.ColumnName.ToLowerInvariant(), id));
                    }

                    break;

                case SurpacAttributeType.Alphanumeric:
                    sb.AppendLine($"protected string {id} => Convert.ToString(Data[{i}]); // {SingleLine(attr.ColumnName)}");
                    attrToParam.Add((attr.ColumnName.ToLowerInvariant(), id));
                    break;

                // Any other attribute type aborts the whole compilation.
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        // Longest names are substituted first: with columns "grade" and "au grade", replacing
        // "grade" first would turn "au grade" into "au __1__", and the longer column would no
        // longer be found.
        attrToParam = attrToParam.OrderByDescending(a => a.Item1.Length).ToList();

        // Allowlist for IsSupportedExpression: names of public and protected instance methods
        // declared on SurpacExpression (the function library plus accessors such as
        // get_BlockCentroid), the __i__ properties and the nine geometry properties.
        var expressionNames = new HashSet<string>(
            typeof(SurpacExpression)
                .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(m => m.IsPublic || m.IsFamily)
                .Select(m => m.Name),
            StringComparer.Ordinal);
        expressionNames.UnionWith(attrToParam.Select(a => a.Item2));
        expressionNames.UnionWith(new[]
        {
            "_xorg", "_yorg", "_zorg", "_xext", "_yext", "_zext", "_xcen", "_ycen", "_zcen"
        });

        sb.AppendLine("}");
        sb.AppendLine();
        generator.BaseClass = new CodeFile("BaseScript.cs", sb.ToString());

        // Turns a lone = into ==: the sign must be preceded by a character other than =, <, > or !
        // and followed by something other than =, so "au=1" becomes "au==1", while "au>=1" and
        // "au==1" stay unchanged.
        var replaceDoubleEquals = new Regex(@"(?<=:^|[^=<>!])=(?=:$|[^=])");
        // Matches or and and only with a non-word character on each side, so "x or y" matches
        // while "color" and "andesite" do not.
        var replaceAndOr = new Regex(@"(?<=\W)(or|and)(?=\W)");

        foreach (var singleGen in generator.Expressions)
        {
            sb.Clear();
            sb.AppendLine("using System;");
            sb.AppendLine("using System.Collections.Generic;");
            sb.AppendLine("using Lanbedex.Importers.Common.Geometry;");
            sb.AppendLine("using Lanbedex.Importers.Surpac.BlockModel.CalculatedExpression;");
            sb.AppendLine("using Lanbedex.Importers.Common.Misc;");
            // Lowercasing also covers quoted literals, which fits SurpacResult lowercasing its
            // text; doing it before the and/or pass also catches AND and OR.
            var realExpression = replaceDoubleEquals.Replace(singleGen.Expression, "==").ToLowerInvariant();
            // For example, "cu>1 and pb>2" becomes "cu>1 && pb>2".
            var realExpression2 = replaceAndOr.Replace(realExpression, match =>
            {
                switch (match.Groups[1].Value)
                {
                    case "or":
                        return "||";
                    case "and":
                        return "&&";
                    default:
                        return match.Value;
                }
            });
            realExpression2 = realExpression2.ToLowerInvariant();

            foreach (var (attrName, varName) in attrToParam)
            {
                // The lookarounds stop a name from matching inside a longer identifier or next to
                // a quote, so with column "cu", the text "cu_eq" is left alone.
                var replaceAttribute = new Regex("(?<![\\w\"'])" + attrName + "(?![\\w\"'])");
                realExpression2 = replaceAttribute.Replace(realExpression2, varName);
            }

            // A formula that fails the scan gets IsError and no Code, so it is left out of
            // compilation.
            if (!IsSupportedExpression(realExpression2, expressionNames))
            {
                singleGen.IsError = true;
                continue;
            }

            sb.AppendLine($"public sealed class {ExpressionClassTag}{singleGen.Index} : SurpacExpressionBase");
            sb.AppendLine("{");
            sb.AppendLine("public override SurpacResult GetValue()");
            sb.AppendLine("{");
            // Evaluates the formula only on the first call per block; the value is turned into a
            // SurpacResult through its implicit conversions from double, float, int or string.
            sb.AppendLine("if (_cachedValue == null) {");
            // SingleLine keeps the original formula inside this trailing comment; a line break
            // would otherwise push the rest of the text onto a new line as code.
            sb.AppendLine($"_cachedValue = {realExpression2};//{SingleLine(singleGen.Expression)}");
            sb.AppendLine("}");
            sb.AppendLine("return _cachedValue.Value;");
            sb.AppendLine("}");
            sb.AppendLine("}");
            sb.AppendLine();

            singleGen.Code = new CodeFile($"{ExpressionClassTag}{singleGen.Index}.cs", sb.ToString());
        }

        // References the generated code needs: the core library, collections, the geometry types,
        // and this assembly for SurpacExpression and SurpacResult.
        var assemblies = new List<System.Reflection.Assembly> {
            typeof(object).Assembly,
            typeof(List<object>).Assembly,
            typeof(Vertex3D).Assembly,
            typeof(SurpacExpression).Assembly,
        };
        // Keyed by Index; ToDictionary throws if two formulas share an Index.
        var genDictionary = generator.Expressions.ToDictionary(a => a.Index);
        // At most two attempts: the first marks each formula named in the compiler errors, and the
        // second compiles without those formulas.
        for (var i = 0; i < 2; i++)
        {
            try
            {
                // Only formulas without errors are chained after the base class; each concrete
                // SurpacExpression type in the result is created through its parameterless
                // constructor.
                foreach (var se in RoslynScripting.Compile(
                             generator.BaseClass.Chain(generator.Expressions.Where(a => !a.IsError)
                                 .Select(a => a.Code)), assemblies, true)
                             .GetExportedTypes()
                             .Where(x => typeof(SurpacExpression).IsAssignableFrom(x) && !x.IsAbstract)
                             .Select(x => Activator.CreateInstance(x)).OfType<SurpacExpression>())
                {
                    var name = se.GetType().Name;
                    // For type SurpacExpressionScript12, the text after the tag is "12", the
                    // generator Index.
                    var index = Int32.Parse(name[ExpressionClassTag.Length..]);
                    genDictionary[index].CompiledExpression = se;
                }

                break;
            }
            catch (CompileException exception)
            {
                // A line is attributed to a formula when its text before the first dot starts with
                // the tag, e.g. "SurpacExpressionScript12.cs..." marks Index 12; any other line,
                // such as an error in BaseScript.cs, is rethrown as a general Exception.
                foreach (var line in exception.Message.Split(new[] { '\n' },
                             StringSplitOptions.RemoveEmptyEntries))
                {
                    var tokens = line.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                    if (tokens.Length > 1 && tokens[0].StartsWith(ExpressionClassTag))
                    {
                        var index = Int32.Parse(tokens[0].Substring(ExpressionClassTag.Length));
                        genDictionary[index].IsError = true;
                    }
                    else
                    {
                        throw new Exception("Unhandled Compile Exception: " + line);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replaces CR, LF, NEL, line separator and paragraph separator with spaces, so a two-line name
    /// becomes one line.
    /// </summary>
    private static string SingleLine(string text) => Regex.Replace(text, "[\r\n\u0085\u2028\u2029]", " ");

    /// <summary>
    /// Scans the formula and rejects it if any identifier is not in the set, if it contains
    /// non-ASCII characters, \ @ $ #, the comment markers /* and // or three quotes (a raw string),
    /// or if a quoted literal is left unterminated. Quoted text is skipped, and number literals,
    /// including exponents, are consumed so their digits are not read as identifiers.
    /// </summary>
    private static bool IsSupportedExpression(string expression, ISet<string> names)
    {
        var i = 0;
        while (i < expression.Length)
        {
            var c = expression[i];
            if (c == '"' || c == '\'')
            {
                // Three double quotes in a row start a raw string literal, so the formula is
                // rejected instead of being scanned as ordinary quoted text.
                if (c == '"' && i + 2 < expression.Length && expression[i + 1] == '"' && expression[i + 2] == '"')
                {
                    return false;
                }

                i++;
                while (i < expression.Length && expression[i] != c)
                {
                    // A backslash skips the next character, so an escaped quote does not end the
                    // literal.
                    i += expression[i] == '\\' ? 2 : 1;
                }

                if (i >= expression.Length)
                {
                    return false;
                }

                i++;
            }
            else if (c > '\u007f' || c == '\\' || c == '@' || c == '$' || c == '#' ||
                     (c == '/' && i + 1 < expression.Length && (expression[i + 1] == '*' || expression[i + 1] == '/')))
            {
                return false;
            }
            else if (char.IsAsciiLetter(c) || c == '_')
            {
                var start = i;
                while (i < expression.Length && (char.IsAsciiLetterOrDigit(expression[i]) || expression[i] == '_'))
                {
                    i++;
                }

                if (!names.Contains(expression[start..i]))
                {
                    return false;
                }
            }
            else if (char.IsAsciiDigit(c))
            {
                // Digits and dots are read together, so 1.5 is one token; a letter after the
                // digits starts an identifier, so 0x1f reads as 0 and then x1f, and is rejected.
                while (i < expression.Length && (char.IsAsciiDigit(expression[i]) || expression[i] == '.'))
                {
                    i++;
                }

                // Exponent part: 2e-3 is consumed whole, so its e is not taken for an identifier.
                if (i < expression.Length && (expression[i] == 'e' || expression[i] == 'E'))
                {
                    i++;
                    if (i < expression.Length && (expression[i] == '+' || expression[i] == '-'))
                    {
                        i++;
                    }

                    while (i < expression.Length && char.IsAsciiDigit(expression[i]))
                    {
                        i++;
                    }
                }
            }
            else
            {
                // Operators, spaces, brackets and commas need no check.
                i++;
            }
        }

        return true;
    }

    internal void ClearCache()
    {
        // Forces the next GetValue to recompute; SetData does not do this itself.
        _cachedValue = null;
    }

    public double ToDouble(in object o) => o switch
    {
        SurpacResult sr => sr.Type == SurpacResultType.Numeric ? sr.Numeric : Double.TryParse(sr.Text, out var d) ? d : Double.NaN,
        double d => d,
        string s => Double.TryParse(s, out var d) ? d : Double.NaN,
        _ => Convert.ToDouble(o)
    };

    public string ToString(in object o) => o switch
    {
        SurpacResult attrValue => attrValue.Type == SurpacResultType.String
            ? attrValue.Text
            : attrValue.Numeric.ToString(),
        _ => Convert.ToString(o),
    };

    /// <summary>
    /// Both branches are already evaluated as arguments; only the chosen one is converted, and
    /// ConvertFrom throws NotSupportedException unless it is a SurpacResult, string, double, int or
    /// float.
    /// </summary>
    protected SurpacResult iif(in bool isTrue, object o1, object o2) => isTrue
        ? SurpacResult.ConvertFrom(o1)
        : SurpacResult.ConvertFrom(o2);

    /// <summary>
    /// Typed overloads let string, double or SurpacResult arguments bind directly; all of them
    /// route through iif.
    /// </summary>
    protected SurpacResult ifexpr(in bool isTrue, in string s1, in string s2) => iif(in isTrue, s1, s2);

    protected SurpacResult ifexpr(in bool isTrue, in double v1, in double v2) => iif(in isTrue, v1, v2);

    protected SurpacResult ifexpr(in bool isTrue, in SurpacResult sr1, in SurpacResult sr2) =>
        iif(in isTrue, sr1, sr2);

    protected double real(in double v) => v;
    protected double real(in object o) => real(ToDouble(o));

    protected double negate(in double v) => -v;
    protected double negate(in object o) => negate(ToDouble(o));

    protected double pow(in double v, in double exp) => Math.Pow(v, exp);

    protected double pow(in object o1, in object o2) => pow(ToDouble(o1), ToDouble(o2));

    protected double mul(in double v1, in double v2) => v1 * v2;

    protected double mul(in object o1, in object o2) => mul(ToDouble(o1), ToDouble(o2));

    protected double div(in double v1, in double v2) => v1 / v2;

    protected double div(in object o1, in object o2) => div(ToDouble(o1), ToDouble(o2));

    protected double mod(in double v1, in double v2) => v1 % v2;

    protected double mod(in object o1, in object o2) => mod(ToDouble(o1), ToDouble(o2));

    protected double add(in double v1, in double v2) => v1 + v2;

    protected double add(in object o1, in object o2) => add(ToDouble(o1), ToDouble(o2));

    protected double sub(in double v1, in double v2) => v1 - v2;

    protected double sub(in object o1, in object o2) => sub(ToDouble(o1), ToDouble(o2));

    protected double sqrt(in double v) => Math.Sqrt(v);

    protected double sqrt(in object o) => sqrt(ToDouble(o));

    protected double sin(in double v) => Math.Sin(v);

    protected double sin(in object o) => sin(ToDouble(o));

    protected double cos(in double v) => Math.Cos(v);

    protected double cos(in object o) => cos(ToDouble(o));

    protected double tan(in double v) => Math.Tan(v);

    protected double tan(in object o) => tan(ToDouble(o));

    protected double asin(in double v) => Math.Asin(v);

    protected double asin(in object o) => asin(ToDouble(o));

    protected double acos(in double v) => Math.Acos(v);

    protected double acos(in object o) => acos(ToDouble(o));

    protected double atan(in double v) => Math.Atan(v);

    protected double atan(in object o) => atan(ToDouble(o));

    /// <summary>
    /// Takes x first and passes it to Math.Atan2 as the second argument: atan2(1, 0) is 0 and
    /// atan2(0, 1) is π/2.
    /// </summary>
    protected double atan2(in double x, in double y) => Math.Atan2(y, x);

    protected double atan2(in object o1, in object o2) => atan2(ToDouble(o1), ToDouble(o2));

    /// <summary>
    /// Degree variants turn the input into radians, so sind(90) is 1; the inverse variants turn the
    /// result back, so asind(1) is 90.
    /// </summary>
    protected double sind(in double v) => sin(v / 180.0 * Math.PI);

    protected double sind(in object o) => sind(ToDouble(o));

    protected double cosd(in double v) => cos(v / 180.0 * Math.PI);

    protected double cosd(in object o) => cosd(ToDouble(o));

    protected double tand(in double v) => tan(v / 180.0 * Math.PI);

    protected double tand(in object o) => tand(ToDouble(o));

    protected double asind(in double v) => asin(in v) / Math.PI * 180.0;

    protected double asind(in object o) => asind(ToDouble(o));

    protected double acosd(in double v) => acos(in v) / Math.PI * 180.0;

    protected double acosd(in object o) => acosd(ToDouble(o));

    protected double atand(in double v) => atan(in v) / Math.PI * 180.0;

    protected double atand(in object o) => atand(ToDouble(o));

    protected double atan2d(in double a, in double b) => atan2(in a, in b) / Math.PI * 180.0;

    protected double atan2d(in object a, in object b) => atan2d(ToDouble(a), ToDouble(b));

    /// <summary>
    /// Unit conversions use 180 degrees = 200 grads = π radians: rtog(π) is 200, dtog(90) is 100
    /// and gtod(100) is 90.
    /// </summary>
    protected double rtod(double v) => v / Math.PI * 180.0;

    protected double rtog(double v) => v / Math.PI * 200.0;

    protected double dtog(double v) => v / 0.9;

    protected double dtor(double v) => v / 180.0 * Math.PI;

    protected double gtor(double v) => v / 200.0 * Math.PI;

    protected double gtod(double v) => v * 0.9;

    protected double exp(double v) => Math.Exp(v);

    protected double exp2(double v) => Math.Pow(2, v);

    protected double exp10(double v) => Math.Pow(10, v);

    protected double log(double v) => Math.Log(v);

    protected double log2(double v) => Math.Log(v, 2);

    protected double log10(double v) => Math.Log10(v);

    /// <summary>
    /// Keeps the sign of v: frac(-2.75) is -0.75.
    /// </summary>
    protected double frac(double v) => v % 1;

    protected double floor(double v) => Math.Floor(v);

    protected double ceil(double v) => Math.Ceiling(v);

    /// <summary>
    /// Math.Round rounds halves to the even neighbour: nint(2.5) is 2 and nint(3.5) is 4.
    /// </summary>
    protected double nint(double v) => Math.Round(v);

    /// <summary>
    /// Truncates toward zero: integer(-2.7) is -2, where floor gives -3.
    /// </summary>
    protected double integer(double v) => (int)v;

    protected double pi() => Math.PI;

    protected double e() => Math.E;

    /// <summary>
    /// Null, empty and whitespace-only pieces are dropped, so strcat("a", " ", "b") is "ab".
    /// </summary>
    protected string strcat(params string[] ss) => String.Join("", ss.Where(s => !String.IsNullOrWhiteSpace(s)));

    protected string strcat(params object[] os) => strcat(os.Select(o => ToString(o)).ToArray());

    /// <summary>
    /// NaN stands for a null string.
    /// </summary>
    protected double strlen(in string s) => s?.Length ?? Double.NaN;

    protected double strlen(in object o) => strlen(ToString(o));

    /// <summary>
    /// Zero-based position, -1 when s2 is absent and NaN when either string is null:
    /// index("abcabc", "c") is 2, and rindex gives 5.
    /// </summary>
    protected double index(in string s1, in string s2) => (s1 == null || s2 == null) ? Double.NaN : s1.IndexOf(s2);

    protected double index(in object o1, in object o2) => index(ToString(o1), ToString(o2));

    protected double rindex(in string s1, in string s2) => (s1 == null || s2 == null) ? Double.NaN : s1.LastIndexOf(s2);

    protected double rindex(in object o1, in object o2) => rindex(ToString(o1), ToString(o2));

    /// <summary>
    /// Both numbers are truncated to int, and the start is zero-based: substr("abcdef", 1, 3) is
    /// "bcd". A null string, a negative start or a length below 1 gives null; a range past the end
    /// makes Substring throw.
    /// </summary>
    protected string substr(in string s1, in double index, in double length)
    {
        var i1 = (int)index;
        var i2 = (int)length;
        return (s1 == null || index < 0 || i2 <= 0) ? null : s1.Substring(i1, i2);
    }

    protected string substr(in object o1, in object o2, in object o3) =>
        substr(ToString(o1), ToDouble(o2), ToDouble(o3));

    protected string trim(in string s) => s?.Trim();

    protected string trim(in object o) => trim(ToString(o));

    protected string triml(in string s) => s?.TrimStart();

    protected string triml(in object o) => triml(ToString(o));

    protected string trimr(in string s) => s?.TrimEnd();

    protected string trimr(in object o) => trimr(ToString(o));

    protected bool le(in double v1, in double v2) => v1 <= v2;
    protected bool le(in object o1, in object o2) => le(ToDouble(o1), ToDouble(o2));

    protected bool lt(in double v1, in double v2) => v1 < v2;
    protected bool lt(in object o1, in object o2) => lt(ToDouble(o1), ToDouble(o2));

    protected bool ge(in double v1, in double v2) => v1 >= v2;
    protected bool ge(in object o1, in object o2) => ge(ToDouble(o1), ToDouble(o2));

    protected bool gt(in double v1, in double v2) => v1 > v2;
    protected bool gt(in object o1, in object o2) => gt(ToDouble(o1), ToDouble(o2));

    protected bool eq(in double v1, in double v2) => v1 == v2;
    protected bool eq(in string v1, in string v2) => v1.Equals(v2, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Two strings compare ignoring case; two values that IsNumericType accepts compare as doubles,
    /// so int 3 equals double 3.0; anything else falls back to object.Equals.
    /// </summary>
    protected bool eq(in object o1, in object o2)
    {
        if (o1 is string s1 && o2 is string s2)
        {
            return s1.Equals(s2, StringComparison.OrdinalIgnoreCase);
        }

        if (o1.IsNumericType() && o2.IsNumericType())
        {
            var v2 = Convert.ToDouble(o2);
            var v1 = Convert.ToDouble(o1);
            return v1 == v2;
        }

        return Equals(o1, o2);
    }

    protected bool ne(in double v1, in double v2) => v1 != v2;
    protected bool ne(in string v1, in string v2) => !v1.Equals(v2, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Mirror of eq(object, object), with each outcome negated.
    /// </summary>
    protected bool ne(in object o1, in object o2)
    {
        if (o1 is string s1 && o2 is string s2)
        {
            return !s1.Equals(s2, StringComparison.OrdinalIgnoreCase);
        }

        if (o1.IsNumericType() && o2.IsNumericType())
        {
            var v2 = Convert.ToDouble(o2);
            var v1 = Convert.ToDouble(o1);
            return v1 != v2;
        }

        return !Equals(o1, o2);
    }

    /// <summary>
    /// Returns -1, 0 or 1 as a double; double.CompareTo orders NaN below every number, so cmp(NaN,
    /// 0) is -1.
    /// </summary>
    protected double cmp(in double v1, in double v2) => v1.CompareTo(v2);

    protected double cmp(in object o1, in object o2) => cmp(ToDouble(o1), ToDouble(o2));

    /// <summary>
    /// Ordinal comparison ignoring case, so strlt("Au", "b") is true.
    /// </summary>
    protected bool strle(in string s1, in string s2) => StringComparer.OrdinalIgnoreCase.Compare(s1, s2) <= 0;

    protected bool strle(in object o1, in object o2) => strle(ToString(o1), ToString(o2));

    protected bool strlt(in string s1, in string s2) => StringComparer.OrdinalIgnoreCase.Compare(s1, s2) < 0;

    protected bool strlt(in object o1, in object o2) => strlt(ToString(o1), ToString(o2));

    protected bool strge(in string s1, in string s2) => StringComparer.OrdinalIgnoreCase.Compare(s1, s2) >= 0;

    protected bool strge(in object o1, in object o2) => strge(ToString(o1), ToString(o2));

    protected bool strgt(in string s1, in string s2) => StringComparer.OrdinalIgnoreCase.Compare(s1, s2) > 0;

    protected bool strgt(in object o1, in object o2) => strgt(ToString(o1), ToString(o2));

    /// <summary>
    /// string.CompareTo follows the current culture and, unlike strle and its siblings, does not
    /// ignore case.
    /// </summary>
    protected double strcmp(in string s1, in string s2) => s1.CompareTo(s2);

    protected double strcmp(in object o1, in object o2) => strcmp(ToString(o1), ToString(o2));

    protected double min(in double v1, in double v2) => Math.Min(v1, v2);
    /// <summary>
    /// The int overloads keep an int result when both arguments are ints.
    /// </summary>
    protected int min(in int v1, in int v2) => Math.Min(v1, v2);

    protected double max(in double v1, in double v2) => Math.Max(v1, v2);
    protected int max(in int v1, in int v2) => Math.Max(v1, v2);
}

/// <summary>
/// A formula value, either a number or a lowercased text, told apart by Type; generated code relies
/// on its implicit conversions to and from double and string.
/// </summary>
public struct SurpacResult : IEquatable<SurpacResult>
{
    /// <summary>
    /// Zero is also what the arithmetic operators return for a number mixed with text.
    /// </summary>
    public static SurpacResult Zero = new(0);
    public static SurpacResult Empty = new("");

    public SurpacResult(double d)
    {
        Type = SurpacResultType.Numeric;
        Numeric = d;
        Text = null;
    }

    /// <summary>
    /// Text is lowercased on construction, so "AU" is stored as "au", and Numeric stays 0.
    /// </summary>
    public SurpacResult(string s)
    {
        Type = SurpacResultType.String;
        Numeric = 0;
        Text = s?.ToLowerInvariant();
    }

    /// <summary>
    /// Only these five runtime types are accepted; int and float widen to double, and anything
    /// else, null included, throws NotSupportedException.
    /// </summary>
    public static SurpacResult ConvertFrom(object o) => o switch
    {
        SurpacResult sr => sr,
        string s => new SurpacResult(s),
        double v => new SurpacResult(v),
        int v => new SurpacResult(v),
        float v => new SurpacResult(v),
        _ => throw new NotSupportedException()
    };

    public SurpacResultType Type { get; }
    public double Numeric { get; }
    public string Text { get; }

    public static SurpacResult operator +(SurpacResult a, SurpacResult b) =>
        SameType(a, b) ? new SurpacResult(a.Numeric + b.Numeric) : Zero;

    public static SurpacResult operator -(SurpacResult a, SurpacResult b) =>
        SameType(a, b) ? new SurpacResult(a.Numeric - b.Numeric) : Zero;

    public static SurpacResult operator %(SurpacResult a, SurpacResult b) =>
        SameType(a, b) ? new SurpacResult(a.Numeric % b.Numeric) : Zero;

    public static SurpacResult operator *(SurpacResult a, SurpacResult b) =>
        SameType(a, b) ? new SurpacResult(a.Numeric * b.Numeric) : Zero;

    public static SurpacResult operator /(SurpacResult a, SurpacResult b) =>
        SameType(a, b) ? new SurpacResult(a.Numeric / b.Numeric) : Zero;

    /// <summary>
    /// Numbers compare by value and texts ignoring case; a number never equals a text.
    /// </summary>
    public static bool operator ==(SurpacResult a, SurpacResult b)
    {
        return SameType(a, b) && (a.Type == SurpacResultType.Numeric
            ? a.Numeric == b.Numeric
            : a.Text.Equals(b.Text, StringComparison.OrdinalIgnoreCase));
    }

    public static bool operator !=(SurpacResult a, SurpacResult b)
    {
        return SameType(a, b) && (a.Type == SurpacResultType.Numeric
            ? a.Numeric != b.Numeric
            : !a.Text.Equals(b.Text, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Ordering uses Numeric and is false whenever the two sides differ in Type.
    /// </summary>
    public static bool operator <(SurpacResult a, SurpacResult b) =>
        SameType(a, b) && a.Numeric < b.Numeric;

    public static bool operator >(SurpacResult a, SurpacResult b) =>
        SameType(a, b) && a.Numeric > b.Numeric;

    public static bool operator >=(SurpacResult a, SurpacResult b) =>
        SameType(a, b) && a.Numeric >= b.Numeric;

    public static bool operator <=(SurpacResult a, SurpacResult b) =>
        SameType(a, b) && a.Numeric <= b.Numeric;

    /// <summary>
    /// Through these conversions a text result reads as 0 as a double, and a numeric result reads
    /// as null as a string.
    /// </summary>
    public static implicit operator double(SurpacResult r) => r.Numeric;
    public static implicit operator SurpacResult(double r) => new(r);
    public static implicit operator SurpacResult(float r) => new(r);
    public static implicit operator SurpacResult(int r) => new(r);

    public static implicit operator string(SurpacResult r) => r.Text;
    public static implicit operator SurpacResult(string r) => new(r);
    private static bool SameType(SurpacResult a, SurpacResult b) => a.Type == b.Type;

    private static bool IsNumeric(SurpacResult a) => a.Type == SurpacResultType.Numeric;

    private static bool IsText(SurpacResult a) => a.Type == SurpacResultType.String;

    public bool Equals(SurpacResult other) => Type switch
    {
        SurpacResultType.Numeric => other.Numeric == Numeric,
        SurpacResultType.String => other.Text.Equals(Text, StringComparison.OrdinalIgnoreCase),
        _ => false
    };

    public override bool Equals(object obj) => obj is SurpacResult other && Equals(other);

    /// <summary>
    /// Text was lowercased by the constructor, so texts that Equals treats as equal regardless of
    /// case normally hash alike here.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            return ((int)Type * 397 ^ Numeric.GetHashCode()) * 397 ^ (Text != null ? Text.GetHashCode() : 0);
        }
    }
}
