// Stand-in for the Boo runtime (Boo.Lang.Runtime.RuntimeServices): the dynamic operators, coercions and array helpers that the converted UnityScript calls, done by reflection.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	/// <summary>
	/// A value that knows how to turn itself into another type when the runtime coerces it.
	/// </summary>
	public interface ICoercible
	{
		object Coerce(Type to);
	}

	/// <summary>
	/// The late-bound operations of the Boo runtime: array concatenation and indexing, equality across
	/// numeric types, coercion, unboxing, truth testing, membership and operators chosen at run time.
	/// </summary>
	public static class RuntimeServices
	{
		/// <summary>
		/// A new array of the given element type holding the elements of every array in turn.
		/// </summary>
		public static Array AddArrays(Type resultingElementType, params Array[] arrays)
		{
			int length = 0;
			foreach (Array array in arrays)
			{
				length += array.Length;
			}
			Array result = Array.CreateInstance(resultingElementType, length);
			int offset = 0;
			foreach (Array array in arrays)
			{
				Array.Copy(array, 0, result, offset, array.Length);
				offset += array.Length;
			}
			return result;
		}

		/// <summary>
		/// A negative index counts from the end of the array (-1 is the last element); others are kept.
		/// </summary>
		public static int NormalizeArrayIndex(Array target, int index)
		{
			return index >= 0 ? index : target.Length + index;
		}

		/// <summary>
		/// String concatenation; a null side adds nothing.
		/// </summary>
		public static string op_Addition(string lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		/// <summary>
		/// String concatenation with the other side's ToString().
		/// </summary>
		public static string op_Addition(string lhs, object rhs)
		{
			return string.Concat(lhs, rhs);
		}

		/// <summary>
		/// String concatenation with the other side's ToString().
		/// </summary>
		public static string op_Addition(object lhs, string rhs)
		{
			return string.Concat(lhs, rhs);
		}

		/// <summary>
		/// Arrays compare element by element (with the == rules); two nulls are equal.
		/// </summary>
		public static bool op_Equality(Array lhs, Array rhs)
		{
			if (lhs == rhs)
			{
				return true;
			}
			if (lhs == null || rhs == null)
			{
				return false;
			}
			return ArrayEqualityImpl(lhs, rhs);
		}

		/// <summary>
		/// The == of duck-typed values: numbers compare by value whatever their types (1 == 1.0f), arrays
		/// element by element, everything else by Equals in either direction.
		/// </summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == rhs)
			{
				return true;
			}
			// Equals, not ==, so that a type that compares equal to null (a destroyed engine object) does.
			if (lhs == null)
			{
				return rhs.Equals(lhs);
			}
			if (rhs == null)
			{
				return lhs.Equals(rhs);
			}
			TypeCode lhsCode = Type.GetTypeCode(lhs.GetType());
			TypeCode rhsCode = Type.GetTypeCode(rhs.GetType());
			if (IsNumeric(lhsCode) && IsNumeric(rhsCode))
			{
				switch (Promote(lhsCode, rhsCode))
				{
					case TypeCode.Decimal:
						return Convert.ToDecimal(lhs, CultureInfo.InvariantCulture) == Convert.ToDecimal(rhs, CultureInfo.InvariantCulture);
					case TypeCode.Double:
					case TypeCode.Single:
						return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
					case TypeCode.UInt64:
						return IsNegative(lhs, lhsCode) == IsNegative(rhs, rhsCode)
							&& Convert.ToDecimal(lhs, CultureInfo.InvariantCulture) == Convert.ToDecimal(rhs, CultureInfo.InvariantCulture);
					default:
						return Convert.ToInt64(lhs, CultureInfo.InvariantCulture) == Convert.ToInt64(rhs, CultureInfo.InvariantCulture);
				}
			}
			Array lhsArray = lhs as Array;
			Array rhsArray = rhs as Array;
			if (lhsArray != null && rhsArray != null)
			{
				return ArrayEqualityImpl(lhsArray, rhsArray);
			}
			return lhs.Equals(rhs) || rhs.Equals(lhs);
		}

		/// <summary>
		/// The value as the given type: itself when it already is one, its own conversion (ICoercible), a
		/// user-defined implicit operator, or a numeric conversion; otherwise the value unchanged, so the
		/// caller's cast fails.
		/// </summary>
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
			{
				return value;
			}
			ICoercible coercible = value as ICoercible;
			if (coercible != null)
			{
				return coercible.Coerce(toType);
			}
			Type fromType = value.GetType();
			MethodInfo conversion = FindImplicitConversion(fromType, toType);
			if (conversion != null)
			{
				return conversion.Invoke(null, new object[] { value });
			}
			TypeCode fromCode = Type.GetTypeCode(fromType);
			TypeCode toCode = Type.GetTypeCode(toType);
			if (IsNumeric(fromCode) && IsNumeric(toCode))
			{
				object number = ((IConvertible)value).ToType(NumericTypeOf(toType), CultureInfo.InvariantCulture);
				return toType.IsEnum ? Enum.ToObject(toType, number) : number;
			}
			return value;
		}

		public static int UnboxInt32(object value)
		{
			if (value is int)
			{
				return (int)value;
			}
			return ((IConvertible)value).ToInt32(CultureInfo.InvariantCulture);
		}

		public static float UnboxSingle(object value)
		{
			if (value is float)
			{
				return (float)value;
			}
			return ((IConvertible)value).ToSingle(CultureInfo.InvariantCulture);
		}

		public static bool UnboxBoolean(object value)
		{
			if (value is bool)
			{
				return (bool)value;
			}
			return ((IConvertible)value).ToBoolean(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The truth of a duck-typed value: null, false, zero and the empty string are false; a type with
		/// an implicit conversion to bool (an engine object) answers through it; anything else is true.
		/// </summary>
		public static bool ToBool(object value)
		{
			if (value == null)
			{
				return false;
			}
			if (value is bool)
			{
				return (bool)value;
			}
			string text = value as string;
			if (text != null)
			{
				return text.Length != 0;
			}
			TypeCode code = Type.GetTypeCode(value.GetType());
			if (IsNumeric(code))
			{
				return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0.0;
			}
			MethodInfo conversion = FindImplicitConversion(value.GetType(), typeof(bool));
			if (conversion != null)
			{
				return (bool)conversion.Invoke(null, new object[] { value });
			}
			return true;
		}

		/// <summary>
		/// The "in" operator: whether any element of the list equals the value (with the == rules).
		/// </summary>
		public static bool op_Member(object lhs, IList rhs)
		{
			if (rhs == null)
			{
				return false;
			}
			foreach (object item in rhs)
			{
				if (EqualityOperator(lhs, item))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A binary operator chosen by the operands' run-time types. For op_Addition a string on either side
		/// concatenates and two numbers add as numbers (in the wider type); otherwise a user-defined static
		/// operator method of that name on either operand's type is called.
		/// </summary>
		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (operatorName == "op_Addition")
			{
				if (lhs is string || rhs is string)
				{
					return string.Concat(lhs, rhs);
				}
				if (lhs != null && rhs != null)
				{
					TypeCode lhsCode = Type.GetTypeCode(lhs.GetType());
					TypeCode rhsCode = Type.GetTypeCode(rhs.GetType());
					if (IsNumeric(lhsCode) && IsNumeric(rhsCode) && !lhs.GetType().IsEnum && !rhs.GetType().IsEnum)
					{
						return AddNumbers(lhs, rhs, Promote(lhsCode, rhsCode));
					}
				}
			}
			MethodInfo method = FindOperator(operatorName, lhs, rhs);
			if (method == null)
			{
				throw new MissingMethodException(string.Format("No {0} for {1} and {2}.", operatorName, TypeName(lhs), TypeName(rhs)));
			}
			return method.Invoke(null, new object[] { lhs, rhs });
		}

		private static Type NumericTypeOf(Type type)
		{
			return type.IsEnum ? Enum.GetUnderlyingType(type) : type;
		}

		private static string TypeName(object value)
		{
			return value == null ? "null" : value.GetType().FullName;
		}

		private static bool ArrayEqualityImpl(Array lhs, Array rhs)
		{
			if (lhs.Rank != 1 || rhs.Rank != 1)
			{
				throw new ArgumentException("Multidimensional arrays are not supported.");
			}
			if (lhs.Length != rhs.Length)
			{
				return false;
			}
			for (int i = 0; i < lhs.Length; i++)
			{
				if (!EqualityOperator(lhs.GetValue(i), rhs.GetValue(i)))
				{
					return false;
				}
			}
			return true;
		}

		private static bool IsNumeric(TypeCode code)
		{
			switch (code)
			{
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return true;
				default:
					return false;
			}
		}

		private static bool IsSigned(TypeCode code)
		{
			return code == TypeCode.SByte || code == TypeCode.Int16 || code == TypeCode.Int32 || code == TypeCode.Int64;
		}

		private static bool IsNegative(object value, TypeCode code)
		{
			return IsSigned(code) && Convert.ToInt64(value, CultureInfo.InvariantCulture) < 0;
		}

		/// <summary>
		/// The type two numbers meet in, as C# promotes them: decimal, double, float, then the integers,
		/// with a signed and an unsigned 32-bit operand meeting in long and nothing smaller than int.
		/// </summary>
		private static TypeCode Promote(TypeCode lhs, TypeCode rhs)
		{
			if (lhs == TypeCode.Decimal || rhs == TypeCode.Decimal)
			{
				return TypeCode.Decimal;
			}
			if (lhs == TypeCode.Double || rhs == TypeCode.Double)
			{
				return TypeCode.Double;
			}
			if (lhs == TypeCode.Single || rhs == TypeCode.Single)
			{
				return TypeCode.Single;
			}
			if (lhs == TypeCode.UInt64 || rhs == TypeCode.UInt64)
			{
				return TypeCode.UInt64;
			}
			if (lhs == TypeCode.Int64 || rhs == TypeCode.Int64)
			{
				return TypeCode.Int64;
			}
			if (lhs == TypeCode.UInt32 || rhs == TypeCode.UInt32)
			{
				return (IsSigned(lhs) || IsSigned(rhs)) ? TypeCode.Int64 : TypeCode.UInt32;
			}
			return TypeCode.Int32;
		}

		private static object AddNumbers(object lhs, object rhs, TypeCode type)
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			unchecked
			{
				switch (type)
				{
					case TypeCode.Decimal:
						return Convert.ToDecimal(lhs, c) + Convert.ToDecimal(rhs, c);
					case TypeCode.Double:
						return Convert.ToDouble(lhs, c) + Convert.ToDouble(rhs, c);
					case TypeCode.Single:
						return Convert.ToSingle(lhs, c) + Convert.ToSingle(rhs, c);
					case TypeCode.UInt64:
						return Convert.ToUInt64(lhs, c) + Convert.ToUInt64(rhs, c);
					case TypeCode.Int64:
						return Convert.ToInt64(lhs, c) + Convert.ToInt64(rhs, c);
					case TypeCode.UInt32:
						return Convert.ToUInt32(lhs, c) + Convert.ToUInt32(rhs, c);
					default:
						return Convert.ToInt32(lhs, c) + Convert.ToInt32(rhs, c);
				}
			}
		}

		private static MethodInfo FindImplicitConversion(Type fromType, Type toType)
		{
			MethodInfo method = FindImplicitConversionIn(fromType, fromType, toType);
			return method ?? FindImplicitConversionIn(toType, fromType, toType);
		}

		private static MethodInfo FindImplicitConversionIn(Type declaring, Type fromType, Type toType)
		{
			foreach (MethodInfo method in declaring.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
			{
				if (method.Name != "op_Implicit" || !toType.IsAssignableFrom(method.ReturnType))
				{
					continue;
				}
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(fromType))
				{
					return method;
				}
			}
			return null;
		}

		private static MethodInfo FindOperator(string name, object lhs, object rhs)
		{
			foreach (object operand in new object[] { lhs, rhs })
			{
				if (operand == null)
				{
					continue;
				}
				foreach (MethodInfo method in operand.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
				{
					if (method.Name != name)
					{
						continue;
					}
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 2 && Accepts(parameters[0].ParameterType, lhs) && Accepts(parameters[1].ParameterType, rhs))
					{
						return method;
					}
				}
			}
			return null;
		}

		private static bool Accepts(Type parameterType, object value)
		{
			return value == null ? !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null : parameterType.IsInstanceOfType(value);
		}
	}
}
