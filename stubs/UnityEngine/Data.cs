// Stand-in for the Unity engine: stored and loaded data (PlayerPrefs, Resources, JsonUtility).
// Keeps: PlayerPrefs in Host.DataPath/PlayerPrefs.json (a flat JSON object: ints as
// integers, floats with a decimal point, strings), read on first use and written by Save() (and as
// the app pauses or quits); Resources.Load<T>(path) filling a new T from
// AppContext.BaseDirectory/Resources/<path>.json the way JsonUtility fills public and
// [SerializeField] fields; null when there is no such file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> data;
		private static string loadedFrom;
		private static bool dirty;
		private static bool exitHooked;

		private static string FilePath => Path.Combine(Host.DataPath ?? ".", "PlayerPrefs.json");

		private static Dictionary<string, object> Data
		{
			get
			{
				string path = FilePath;
				if (data == null || path != loadedFrom) Load(path);
				return data;
			}
		}

		private static void Load(string path)
		{
			data = new Dictionary<string, object>();
			loadedFrom = path;
			dirty = false;
			if (!exitHooked)
			{
				exitHooked = true;
				AppDomain.CurrentDomain.ProcessExit += (s, e) => Flush();
			}
			if (!File.Exists(path)) return;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
				{
					foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					{
						switch (p.Value.ValueKind)
						{
							case JsonValueKind.String:
								data[p.Name] = p.Value.GetString();
								break;
							case JsonValueKind.Number:
								string raw = p.Value.GetRawText();
								if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && p.Value.TryGetInt32(out int i)) data[p.Name] = i;
								else data[p.Name] = (float)p.Value.GetDouble();
								break;
						}
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogError("PlayerPrefs: can't read " + path + ": " + e.Message);
			}
		}

		public static void SetInt(string key, int value) { Data[key] = value; dirty = true; }
		public static void SetString(string key, string value) { Data[key] = value ?? ""; dirty = true; }

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) =>
			Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

		public static string GetString(string key, string defaultValue) =>
			Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

		public static bool HasKey(string key) => Data.ContainsKey(key);

		public static void DeleteAll()
		{
			Data.Clear();
			dirty = true;
		}

		public static void Save()
		{
			Dictionary<string, object> d = Data;
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedFrom)));
				var keys = new List<string>(d.Keys);
				keys.Sort(StringComparer.Ordinal);
				var ms = new MemoryStream();
				using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				{
					w.WriteStartObject();
					foreach (string k in keys)
					{
						object v = d[k];
						if (v is int i) w.WriteNumber(k, i);
						else if (v is float f)
						{
							w.WritePropertyName(k);
							w.WriteRawValue(FloatText(f));
						}
						else w.WriteString(k, (string)v);
					}
					w.WriteEndObject();
				}
				string tmp = loadedFrom + ".tmp";
				File.WriteAllBytes(tmp, ms.ToArray());
				File.Move(tmp, loadedFrom, true);
				dirty = false;
			}
			catch (Exception e)
			{
				Debug.LogError("PlayerPrefs: can't write " + loadedFrom + ": " + e.Message);
			}
		}

		private static string FloatText(float f)
		{
			if (float.IsNaN(f) || float.IsInfinity(f)) return "0.0";
			string s = f.ToString("R", CultureInfo.InvariantCulture);
			return s.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 ? s + ".0" : s;
		}

		// Writes what changed since the last Save (app paused or quitting).
		internal static void Flush()
		{
			if (data != null && dirty) Save();
		}

		// Drops the values in memory without writing; the next use reads the file again.
		internal static void Forget()
		{
			data = null;
			loadedFrom = null;
			dirty = false;
		}
	}

	public static class Resources
	{
		private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string basePath = Path.Combine(Root, path.Replace('\\', '/'));
			string leaf = Path.GetFileName(path);
			string json = basePath + ".json";
			// Only a .json file is read, so an asset of any other kind, such as a texture, a sound
			// or a prefab, gives null here. Unity loads every kind of asset built from a Resources
			// folder.
			if (!File.Exists(json)) return null;
			try
			{
				var obj = (Object)JsonUtility.FromJson(File.ReadAllText(json), systemTypeInstance);
				if (obj != null) obj.name = leaf;
				return obj;
			}
			catch (Exception e)
			{
				Debug.LogError("Resources.Load(" + path + "): " + e.Message);
				return null;
			}
		}
	}

	// Fills public and [SerializeField] fields (base classes too): numbers, bools, strings, enums
	// (as ints, names accepted), arrays, List<T>, nested classes and structs (Color, Vector2/3 ...).
	// Fields that hold engine objects are left as they are.
	public static class JsonUtility
	{
		private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>
		/// Builds MonoBehaviour and ScriptableObject types as well, through their constructor or
		/// uninitialized. Unity's FromJson instead throws for types derived from UnityEngine.Object
		/// and leaves them to FromJsonOverwrite.
		/// </summary>
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			object target = NewInstance(type);
			using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				Fill(target, doc.RootElement);
			return target;
		}

		internal static object NewInstance(Type type)
		{
			if (type.IsValueType) return Activator.CreateInstance(type);
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(type, true);
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		private static bool IsEngineBase(Type t) =>
			t == typeof(object) || t == typeof(Object) || t == typeof(ScriptableObject) || t == typeof(Component)
			|| t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ValueType);

		internal static FieldInfo[] SerializedFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
			var chain = new List<Type>();
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType) chain.Insert(0, t);
			var list = new List<FieldInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			foreach (Type t in chain)
			{
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					list.Add(f);
				}
			}
			cached = list.ToArray();
			fieldCache[type] = cached;
			return cached;
		}

		private static void Fill(object target, JsonElement obj)
		{
			if (obj.ValueKind != JsonValueKind.Object) return;
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				if (!obj.TryGetProperty(f.Name, out JsonElement v)) continue;
				f.SetValue(target, Read(f.FieldType, v, f.GetValue(target)));
			}
		}

		private static object Read(Type t, JsonElement v, object existing)
		{
			if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer)
				return existing;
			if (v.ValueKind == JsonValueKind.Null)
				return t.IsValueType ? existing : null;
			if (t == typeof(string))
				return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool))
			{
				if (v.ValueKind == JsonValueKind.True) return true;
				if (v.ValueKind == JsonValueKind.False) return false;
				if (v.ValueKind == JsonValueKind.Number) return v.GetDouble() != 0;
				return existing;
			}
			if (t.IsEnum)
			{
				if (v.ValueKind == JsonValueKind.Number) return Enum.ToObject(t, v.GetInt64());
				if (v.ValueKind == JsonValueKind.String) return Enum.Parse(t, v.GetString(), true);
				return existing;
			}
			if (t.IsPrimitive || t == typeof(decimal))
			{
				if (v.ValueKind == JsonValueKind.String)
					return Convert.ChangeType(double.Parse(v.GetString(), CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
				if (v.ValueKind != JsonValueKind.Number) return existing;
				if (t == typeof(float)) return (float)v.GetDouble();
				if (t == typeof(double)) return v.GetDouble();
				if (t == typeof(decimal)) return v.GetDecimal();
				if (t == typeof(char)) return (char)v.GetInt32();
				if (v.TryGetInt64(out long l)) return Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
				return Convert.ChangeType(Math.Round(v.GetDouble()), t, CultureInfo.InvariantCulture);
			}
			if (t.IsArray)
			{
				if (v.ValueKind != JsonValueKind.Array) return existing;
				Type et = t.GetElementType();
				var arr = Array.CreateInstance(et, v.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in v.EnumerateArray()) arr.SetValue(Read(et, item, DefaultOf(et)), i++);
				return arr;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				if (v.ValueKind != JsonValueKind.Array) return existing;
				Type et = t.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement item in v.EnumerateArray()) list.Add(Read(et, item, DefaultOf(et)));
				return list;
			}
			// A nested class is filled whether or not it is marked [Serializable]. Unity's
			// serializer skips fields of custom classes that lack that attribute.
			if (v.ValueKind != JsonValueKind.Object) return existing;
			object target = existing ?? NewInstance(t);
			Fill(target, v);
			return target;
		}

		private static object DefaultOf(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;
	}
}
