using System;
using System.Runtime.Serialization;

namespace SYNEVELCommon
{
	/// <summary>
	/// Limits what BinaryFormatter makes of a message from the network to the types that the
	/// messages carry: the product's own types (assemblies without a strong name), primitives,
	/// enums and the framework's plain data, collection and drawing types. Any other type ends the
	/// read with a SerializationException before an object of it is made.
	/// </summary>
	public sealed class MessageTypeBinder : SerializationBinder
	{
		private static readonly string[] s_FrameworkTypes =
		{
			"System.Object", "System.String", "System.Decimal", "System.DateTime", "System.TimeSpan", "System.Guid",
			"System.Version", "System.Collections.ArrayList", "System.Collections.SortedList", "System.Collections.Comparer",
			"System.Globalization.CompareInfo", "System.Collections.Generic.List`1", "System.Collections.Generic.Dictionary`2",
			"System.Collections.Generic.KeyValuePair`2", "System.Collections.Generic.GenericEqualityComparer`1",
			"System.IO.FileInfo", "System.Drawing.Point", "System.Drawing.Bitmap"
		};

		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName, false);
			if (type == null || !IsAllowed(type))
				throw new SerializationException("Type not allowed: " + typeName);
			return type;
		}

		private static bool IsAllowed(Type a_Type)
		{
			if (a_Type.IsArray)
				return IsAllowed(a_Type.GetElementType());

			if (a_Type.IsGenericType)
			{
				foreach (Type argument in a_Type.GetGenericArguments())
				{
					if (!IsAllowed(argument))
						return false;
				}
				a_Type = a_Type.GetGenericTypeDefinition();
			}

			byte[] token = a_Type.Assembly.GetName().GetPublicKeyToken();
			return a_Type.IsPrimitive || a_Type.IsEnum || token == null || token.Length == 0
				|| Array.IndexOf(s_FrameworkTypes, a_Type.FullName) >= 0;
		}
	}
}
