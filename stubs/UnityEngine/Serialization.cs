// Stand-in for Unity's engine: the serializer's rules, used to clone objects and for JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Nothing in this stub calls these methods, while Unity's serializer and JsonUtility call them
	/// around serializing and deserializing.
	/// </summary>
	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}

	/// <summary>
	/// The fields Unity serializes: public or [SerializeField], neither static, readonly nor
	/// [NonSerialized], of a primitive, enum, string, Unity struct, Object reference,
	/// [Serializable] class or struct, or an array or List of these.
	/// </summary>
	internal static class Serializer
	{
		const int MaxDepth = 10;

		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute)) && IsSerialized(field.FieldType))
						yield return field;
		}

		static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

		static Type ElementType(Type type) => type.IsArray ? type.GetElementType() : IsList(type) ? type.GetGenericArguments()[0] : null;

		static bool IsSerialized(Type type)
		{
			Type element = ElementType(type);
			return element != null ? IsSerializedElement(element) && (!type.IsArray || type.GetArrayRank() == 1) : IsSerializedElement(type);
		}

		static bool IsSerializedElement(Type type)
			=> type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
				|| (type.IsValueType && type.Namespace == "UnityEngine") || IsSerializableClass(type);

		/// <summary>
		/// Generic types are rejected here, while Unity also serializes fields of a closed generic
		/// [Serializable] type.
		/// </summary>
		static bool IsSerializableClass(Type type)
			=> type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsGenericType
				&& !typeof(Delegate).IsAssignableFrom(type) && !(type.Namespace ?? "").StartsWith("System");

		internal static object New(Type type)
			=> type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(type, true)
				: RuntimeHelpers.GetUninitializedObject(type);

		/// <summary>
		/// Copies the serialized fields; references into the cloned hierarchy point at their
		/// counterparts.
		/// </summary>
		internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo field in Fields(source.GetType()))
				field.SetValue(target, Copy(field.GetValue(source), field.FieldType, map, 0));
		}

		static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || depth > MaxDepth)
				return null;
			if (value is Object obj)
				return map.TryGetValue(obj, out Object counterpart) ? counterpart : obj;
			if (type.IsPrimitive || type.IsEnum || value is string)
				return value;
			Type element = ElementType(type);
			if (element != null)
			{
				var source = (IList)value;
				IList copy = type.IsArray ? Array.CreateInstance(element, source.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < source.Count; i++)
				{
					object item = Copy(source[i], element, map, depth + 1);
					if (type.IsArray)
						copy[i] = item;
					else
						copy.Add(item);
				}
				return copy;
			}
			object target = type.IsValueType ? value : New(type);
			foreach (FieldInfo field in Fields(type))
				field.SetValue(target, Copy(field.GetValue(value), field.FieldType, map, depth + 1));
			return target;
		}

		/// <summary>
		/// Gives each null serialized field of a [Serializable] class type a fresh instance and each
		/// null collection an empty one, as loading does.
		/// </summary>
		internal static void FillNulls(object target, int depth = 0)
		{
			if (depth > MaxDepth)
				return;
			foreach (FieldInfo field in Fields(target.GetType()))
			{
				Type type = field.FieldType;
				object value = field.GetValue(target);
				if (value == null && type.IsArray)
					field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
				else if (value == null && IsList(type))
					field.SetValue(target, Activator.CreateInstance(type));
				else if (IsSerializableClass(type) && !type.IsValueType)
				{
					if (value == null)
						field.SetValue(target, value = New(type));
					FillNulls(value, depth + 1);
				}
			}
		}
	}

	/// <summary>
	/// JSON over the serialized fields; enums as numbers (names are read too), an Object field as a
	/// Resources path.
	/// </summary>
	public static class JsonUtility
	{
		public static string ToJson(object obj, bool prettyPrint = false)
		{
			var stream = new MemoryStream();
			using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
				Write(writer, obj);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		public static T FromJson<T>(string json)
		{
			using JsonDocument document = JsonDocument.Parse(json);
			return (T)Read(document.RootElement, typeof(T), null);
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using JsonDocument document = JsonDocument.Parse(json);
			ReadFields(document.RootElement, objectToOverwrite);
		}

		static void Write(Utf8JsonWriter writer, object value)
		{
			switch (value)
			{
				case null: writer.WriteNullValue(); break;
				case string text: writer.WriteStringValue(text); break;
				case bool flag: writer.WriteBooleanValue(flag); break;
				case float number: writer.WriteNumberValue(number); break;
				case double number: writer.WriteNumberValue(number); break;
				case Enum member: writer.WriteNumberValue(Convert.ToInt64(member)); break;
				// Writes the name here, while Unity's JsonUtility writes an object holding the
				// instance ID.
				case Object obj: writer.WriteStringValue(obj.name); break;
				case IList list:
					writer.WriteStartArray();
					foreach (object item in list)
						Write(writer, item);
					writer.WriteEndArray();
					break;
				default:
					if (value.GetType().IsPrimitive)
					{
						writer.WriteNumberValue(Convert.ToInt64(value));
						break;
					}
					writer.WriteStartObject();
					foreach (FieldInfo field in Serializer.Fields(value.GetType()))
					{
						writer.WritePropertyName(field.Name);
						Write(writer, field.GetValue(value));
					}
					writer.WriteEndObject();
					break;
			}
		}

		static object Read(JsonElement json, Type type, object existing)
		{
			if (json.ValueKind == JsonValueKind.Null)
				return null;
			if (type == typeof(string))
				return json.GetString();
			if (type == typeof(bool))
				return json.GetBoolean();
			if (type.IsEnum)
				return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt64());
			if (type.IsPrimitive)
				return Convert.ChangeType(json.GetDouble(), type);
			if (typeof(Object).IsAssignableFrom(type))
				return Resources.Load(json.GetString(), type);
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				object[] items = json.EnumerateArray().Select(item => Read(item, element, null)).ToArray();
				IList list = type.IsArray ? Array.CreateInstance(element, items.Length) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < items.Length; i++)
					if (type.IsArray)
						list[i] = items[i];
					else
						list.Add(items[i]);
				return list;
			}
			object target = existing ?? Serializer.New(type);
			ReadFields(json, target);
			return target;
		}

		static void ReadFields(JsonElement json, object target)
		{
			foreach (FieldInfo field in Serializer.Fields(target.GetType()))
				if (json.TryGetProperty(field.Name, out JsonElement value))
					field.SetValue(target, Read(value, field.FieldType, field.GetValue(target)));
		}
	}
}
