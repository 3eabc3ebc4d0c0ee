/*
 * Converts a value of generic type T, which must be one of the eleven types in ValidTypes, to any
 * of ten numeric types by emitting a one-argument IL method for each target type. Each nested
 * holder class keeps one delegate in a static readonly field, so the type check and the IL emit
 * run at most once per closed T and target type. Each public method invokes its holder's delegate,
 * which starts that holder's type initialization on first use. A T that is not accepted makes the
 * initializer throw, so every call to that holder for that T fails.
 */
using System;
using System.Linq;
using System.Reflection.Emit;

namespace Lanbedex.Importers.Common.Misc
{
    /// <summary>
    /// Each closed type such as ConvertUtility&lt;int&gt; or ConvertUtility&lt;short&gt; has its
    /// own copies of every holder, so converters are never shared across different T.
    /// </summary>
    internal static class ConvertUtility<T>
    {
        /// <summary>
        /// Matching is by exact Type equality. Decimal, char, nullable types and enum types are not
        /// in the list and are rejected. Bool is accepted; the CLI loads it as an int32 of 0 or 1,
        /// so a true value converts to 1 or 1.0.
        /// </summary>
        private static readonly Type[] ValidTypes =
        {
            typeof (double),
            typeof (float),
            typeof (long),
            typeof (ulong),
            typeof (int),
            typeof (uint),
            typeof (short),
            typeof (ushort),
            typeof (sbyte),
            typeof (byte),
            typeof (bool)
        };

        private static void ThrowIfNotConvertableToNumeric(Type type)
        {
            if (!ValidTypes.Contains(type))
            {
                // This runs inside a holder's static initializer, so callers receive a
                // TypeInitializationException whose InnerException is this exception, not this
                // exception directly.
                throw new Exception($"[{type}] is not an accepted numeric type.");
            }
        }

        /// <summary>
        /// Value is assigned no later than its first read, and that assignment runs EmitConverter.
        /// This pairing of one holder, one static field and one emitted method is repeated below
        /// for each target type.
        /// </summary>
        private static class ToDoubleConverterHolder
        {
            private static Func<T, double> EmitConverter()
            {
                ThrowIfNotConvertableToNumeric(typeof(T));
                // The dynamic method has an empty name, returns double and takes a single
                // parameter of type T.
                DynamicMethod method = new DynamicMethod(string.Empty, typeof(double), new[] { typeof(T) });
                ILGenerator generator = method.GetILGenerator();
                // Pushes the argument. When T is double nothing else is emitted, so the method
                // returns its input unchanged.
                generator.Emit(OpCodes.Ldarg_0);
                if (typeof(T) != typeof(double))
                {
                    // Conv_R_Un reads the integer on the stack as unsigned before converting it.
                    // Without it, uint 4294967295 would be read as int32 -1 and return -1.0; with
                    // it the result is 4294967295.0.
                    if (typeof(T) == typeof(uint) || typeof(T) == typeof(ulong))
                    {
                        generator.Emit(OpCodes.Conv_R_Un);
                    }
                    // Conv_R8 converts signed integers and widens float to double. For ulong it
                    // follows Conv_R_Un, so ulong.MaxValue gives about 1.8446744073709552E19.
                    generator.Emit(OpCodes.Conv_R8);
                }
                generator.Emit(OpCodes.Ret);
                // ReSharper disable once ExceptionNotDocumented
                return (Func<T, double>)method.CreateDelegate(typeof(Func<T, double>));
            }

            /// <summary>
            /// Holds the compiled converter for double; ConvertNumericToDouble only ever reads this
            /// field.
            /// </summary>
            internal static readonly Func<T, double> Value = EmitConverter();
        }

        private static class ToFloatConverterHolder
        {
            private static Func<T, float> EmitConverter()
            {
                ThrowIfNotConvertableToNumeric(typeof(T));
                DynamicMethod method = new DynamicMethod(string.Empty, typeof(float), new[] { typeof(T) });
                ILGenerator generator = method.GetILGenerator();
                generator.Emit(OpCodes.Ldarg_0);
                // For T double, Conv_R4 rounds to single precision and no exception is thrown. A
                // double of 1e40 becomes positive infinity.
                if (typeof(T) != typeof(float))
                {
                    if (typeof(T) == typeof(uint) || typeof(T) == typeof(ulong))
                    {
                        generator.Emit(OpCodes.Conv_R_Un);
                    }
                    // Integers are rounded to the nearest float. int 16777217 becomes 16777216f
                    // because a float has a 24-bit significand.
                    generator.Emit(OpCodes.Conv_R4);
                }
                generator.Emit(OpCodes.Ret);
                // ReSharper disable once ExceptionNotDocumented
                return (Func<T, float>)method.CreateDelegate(typeof(Func<T, float>));
            }

            internal static readonly Func<T, float> Value = EmitConverter();
        }

        private static class ToInt64ConverterHolder
        {
            private static Func<T, long> EmitConverter()
            {
                ThrowIfNotConvertableToNumeric(typeof(T));
                DynamicMethod method = new DynamicMethod(string.Empty, typeof(long), new[] { typeof(T) });
                ILGenerator generator = method.GetILGenerator();
                generator.Emit(OpCodes.Ldarg_0);
                if (typeof(T) != typeof(long))
                {
                    // Conv_I8 sign-extends signed inputs and Conv_U8 zero-extends unsigned 32-bit ones;
                    // floating inputs are truncated toward zero. No overflow check is made, so
                    // out-of-range values give no exception.
                    generator.Emit(typeof(T) == typeof(uint) ? OpCodes.Conv_U8 : OpCodes.Conv_I8);
                }
                generator.Emit(OpCodes.Ret);
                // ReSharper disable once ExceptionNotDocumented
                return (Func<T, long>)method.CreateDelegate(typeof(Func<T, long>));
            }

            /// <summary>
            /// The initializer needs ThrowIfNotConvertableToNumeric, which the class declares
            /// before this point, so declaration order does not matter here.
            /// </summary>
            internal static readonly Func<T, long> Value = EmitConverter();
        }

        private static class ToUInt64ConverterHolder
        {
            private static Func<T, ulong> EmitConverter()
            {
                ThrowIfNotConvertableToNumeric(typeof(T));
                DynamicMethod method = new DynamicMethod(string.Empty, typeof(ulong), new[] { typeof(T) });
                ILGenerator generator = method.GetILGenerator();
                generator.Emit(OpCodes.Ldarg_0);
                if (typeof(T) != typeof(ulong))
                {
                    // Conv_U8 has no overflow check. long -1 keeps its bits and gives
                    // 18446744073709551615. A signed 32-bit input is zero-extended, so int -1
                    // gives 4294967295.
                    generator.Emit(OpCodes.Conv_U8);
                }
                generator.Emit(OpCodes.Ret);
                // ReSharper disable once ExceptionNotDocumented
                return (Func<T, ulong>)method.CreateDelegate(typeof(Func<T, ulong>));
            }

            internal static readonly Func<T, ulong> Value = EmitConverter();
        }

        private static class ToInt32ConverterHolder
        {
            private static Func<T, int> EmitConverter()
            {
                ThrowIfNotConvertableToNumeric(typeof(T));
                DynamicMethod method = new DynamicMethod(string.Empty, typeof(int), new[] { typeof(T) });
                ILGenerator generator = method.GetILGenerator();
                generator.Emit(OpCodes.Ldarg_0);
                if (typeof(T) != typeof(int))
                {
                    // Keeps the low 32 bits of integer inputs. long 4294967297 gives 1 and uint
                    // 4294967295 gives -1. Floating inputs are truncated toward zero, so 3.9 gives
                    // 3 and -3.9 gives -3. None of these cases throws.
                    generator.Emit(OpCodes.Conv_I4);
                }
                generator.Emit(OpCodes.Ret);
                // ReSharper disable once ExceptionNotDocumented
                return (Func<T, int>)method.CreateDelegate(typeof(Func<T, int>));
            }

            internal static readonly Func<T, int> Value = EmitConverter();
        }

        private static class ToUInt32ConverterHolder
        {
            private static Func<T, uint> EmitConverter()
            {
                ThrowIfNotConvertableToNumeric(typeof(T));
                DynamicMethod method = new DynamicMethod(string.Empty, typeof(uint), new[] { typeof(T) });
                ILGenerator generator = method.GetILGenerator();
                generator.Emit(OpCodes.Ldarg_0);
                if (typeof(T) != typeof(uint))
                {
                    // Conv_U4 keeps the low 32 bits unchecked. int -1 gives 4294967295 and long
                    // 4294967296 gives 0.
                    generator.Emit(OpCodes.Conv_U4);
                }
                generator.Emit(OpCodes.Ret);
                // ReSharper disable once ExceptionNotDocumented
                return (Func<T, uint>)method.CreateDelegate(typeof(Func<T, uint>));
            }

            internal static readonly Func<T, uint> Value = EmitConverter();
        }

        private static class ToInt16ConverterHolder
        {
            private static Func<T, short> EmitConverter()
            {
                ThrowIfNotConvertableToNumeric(typeof(T));
                DynamicMethod method = new DynamicMethod(string.Empty, typeof(short), new[] { typeof(T) });
                ILGenerator generator = method.GetILGenerator();
                generator.Emit(OpCodes.Ldarg_0);
                if (typeof(T) != typeof(short))
                {
                    // Conv_I2 keeps the low 16 bits and sign-extends them. int 40000 gives -25536,
                    // which is 40000 minus 65536.
                    generator.Emit(OpCodes.Conv_I2);
                }
                generator.Emit(OpCodes.Ret);
                // ReSharper disable once ExceptionNotDocumented
                return (Func<T, short>)method.CreateDelegate(typeof(Func<T, short>));
            }

            internal static readonly Func<T, short> Value = EmitConverter();
        }

        private static class ToUInt16ConverterHolder
        {
            private static Func<T, ushort> EmitConverter()
            {
                ThrowIfNotConvertableToNumeric(typeof(T));
                DynamicMethod method = new DynamicMethod(string.Empty, typeof(ushort), new[] { typeof(T) });
                ILGenerator generator = method.GetILGenerator();
                generator.Emit(OpCodes.Ldarg_0);
                if (typeof(T) != typeof(ushort))
                {
                    // Conv_U2 keeps the low 16 bits and zero-extends them. int -1 gives 65535 and
                    // int 70000 gives 4464.
                    generator.Emit(OpCodes.Conv_U2);
                }
                generator.Emit(OpCodes.Ret);
                // ReSharper disable once ExceptionNotDocumented
                return (Func<T, ushort>)method.CreateDelegate(typeof(Func<T, ushort>));
            }

            internal static readonly Func<T, ushort> Value = EmitConverter();
        }

        private static class ToInt8ConverterHolder
        {
            private static Func<T, sbyte> EmitConverter()
            {
                ThrowIfNotConvertableToNumeric(typeof(T));
                DynamicMethod method = new DynamicMethod(string.Empty, typeof(sbyte), new[] { typeof(T) });
                ILGenerator generator = method.GetILGenerator();
                generator.Emit(OpCodes.Ldarg_0);
                if (typeof(T) != typeof(sbyte))
                {
                    // Conv_I1 keeps the low 8 bits and sign-extends them. int 200 gives -56.
                    generator.Emit(OpCodes.Conv_I1);
                }
                generator.Emit(OpCodes.Ret);
                // ReSharper disable once ExceptionNotDocumented
                return (Func<T, sbyte>)method.CreateDelegate(typeof(Func<T, sbyte>));
            }

            internal static readonly Func<T, sbyte> Value = EmitConverter();
        }

        private static class ToUInt8ConverterHolder
        {
            private static Func<T, byte> EmitConverter()
            {
                ThrowIfNotConvertableToNumeric(typeof(T));
                DynamicMethod method = new DynamicMethod(string.Empty, typeof(byte), new[] { typeof(T) });
                ILGenerator generator = method.GetILGenerator();
                generator.Emit(OpCodes.Ldarg_0);
                if (typeof(T) != typeof(byte))
                {
                    // Conv_U1 keeps the low 8 bits and zero-extends them. int 300 gives 44 and int
                    // -1 gives 255.
                    generator.Emit(OpCodes.Conv_U1);
                }
                generator.Emit(OpCodes.Ret);
                // ReSharper disable once ExceptionNotDocumented
                return (Func<T, byte>)method.CreateDelegate(typeof(Func<T, byte>));
            }

            internal static readonly Func<T, byte> Value = EmitConverter();
        }

        public static double ConvertNumericToDouble(T value)
        {
            return ToDoubleConverterHolder.Value(value);
        }

        public static float ConvertNumericToFloat(T value)
        {
            return ToFloatConverterHolder.Value(value);
        }

        public static long ConvertNumericToInt64(T value)
        {
            // No overflow is ever reported: ulong 18446744073709551615 reaches the stack as
            // Conv_I8 input and returns -1.
            return ToInt64ConverterHolder.Value(value);
        }

        public static ulong ConvertNumericToUInt64(T value)
        {
            return ToUInt64ConverterHolder.Value(value);

        }

        public static int ConvertNumericToInt32(T value)
        {
            // A rejected T, such as decimal, throws TypeInitializationException here on every
            // call, not only the first.
            return ToInt32ConverterHolder.Value(value);
        }

        public static uint ConvertNumericToUInt32(T value)
        {
            return ToUInt32ConverterHolder.Value(value);
        }

        public static short ConvertNumericToInt16(T value)
        {
            return ToInt16ConverterHolder.Value(value);
        }

        public static ushort ConvertNumericToUInt16(T value)
        {
            return ToUInt16ConverterHolder.Value(value);
        }

        public static sbyte ConvertNumericToInt8(T value)
        {
            return ToInt8ConverterHolder.Value(value);
        }

        public static byte ConvertNumericToUInt8(T value)
        {
            // Each conversion wraps modulo 256 for integer inputs. Conversions of NaN or
            // out-of-range floating values give results the CLI leaves unspecified.
            return ToUInt8ConverterHolder.Value(value);
        }
    }
}
