// Stand-in for UnityEngine (the engine): Resources (assets under Host.ResourcesPath: text, ScriptableObjects from JSON, blank art, placeholder prefabs), TextAsset, ScriptableObject, and Unity's field serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine {

	public class ScriptableObject : Object {
	}

	public class TextAsset : Object {
		string content;

		internal TextAsset (string text) {
			content = text;
		}

		public string text { get { return content; } }

		public override string ToString () {
			return content;
		}
	}

	public sealed class Resources {
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static T Load<T> (string path) where T : Object {
			return LoadAsset(path, typeof(T)) as T;
		}

		public static Object Load (string path) {
			return LoadAsset(path, typeof(Object));
		}

		/// <summary>
		/// Unloads nothing and only returns a new operation, unlike Unity, which frees loaded
		/// assets that nothing references any more.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets () {
			return new AsyncOperation();
		}

		/// <summary>
		/// The body is empty here, so the asset stays loaded; Unity frees the asset's loaded data
		/// from memory.
		/// </summary>
		public static void UnloadAsset (Object assetToUnload) {
		}

		internal static void ClearCache () {
			cache.Clear();
		}

		static string TextFile (string path) {
			foreach (string ext in new string[] { ".txt", ".json" }) {
				string file = Path.Combine(Host.ResourcesPath, path + ext);
				if (File.Exists(file)) return file;
			}
			return null;
		}

		static string LastPart (string path) {
			int i = path.LastIndexOf('/');
			return i < 0 ? path : path.Substring(i + 1);
		}

		// <path>.txt|.json → TextAsset; a ScriptableObject type → filled from <path>.json; art → a blank
		// object; any other path (a prefab) → a placeholder GameObject template named after the path's last part.
		internal static Object LoadAsset (string path, Type type) {
			if (path == null) return null;
			bool prefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			string key = (prefab ? "prefab" : type.FullName) + "|" + path;
			Object cached;
			if (cache.TryGetValue(key, out cached) && !Object.IsNull(cached)) return prefab ? FromPrefab((GameObject)cached, type, path) : cached;

			string file = TextFile(path);
			Object result = null;
			if (file != null && type.IsAssignableFrom(typeof(TextAsset))) {
				result = new TextAsset(File.ReadAllText(file));
				result.name = LastPart(path);
				cache[type.FullName + "|" + path] = result;
				return result;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type)) {
				if (file == null || type.IsAbstract) return null;
				try {
					result = (Object)Activator.CreateInstance(type, true);
					result.name = LastPart(path);
					JsonConvert.PopulateObject(File.ReadAllText(file), result, Serialization.JsonSettings);
				} catch (Exception e) {
					Host.Report(e, "Resources.Load<" + type.Name + ">(\"" + path + "\")");
					return null;
				}
			} else if (type == typeof(TextAsset)) {
				return null;
			} else if (prefab) {
				// A placeholder is made for any path, even one with no asset behind it, unlike
				// Unity, where Resources.Load returns null for a path it cannot find.
				GameObject go = Host.MakePlaceholder(LastPart(path));
				cache[key] = go;
				return FromPrefab(go, type, path);
			} else {
				result = Serialization.CreateBlank(type);
				if ((object)result == null) return null;
				result.name = LastPart(path);
			}
			cache[key] = result;
			return result;
		}

		static Object FromPrefab (GameObject go, Type type, string path) {
			if (type == typeof(Object) || type == typeof(GameObject)) return go;
			foreach (Component c in go.components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return Host.AddForPlaceholder(go, type);
		}
	}

	// Unity's serialization rules: public fields and [SerializeField] non-public fields of serializable types
	// (primitives, strings, enums, engine structs, engine objects, [Serializable] classes, arrays and lists of them).
	internal static class Serialization {
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> copyCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, Type> concreteCache = new Dictionary<Type, Type>();

		internal static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings {
			ContractResolver = new FieldResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			MissingMemberHandling = MissingMemberHandling.Ignore,
			Converters = new List<JsonConverter> { new ObjectReferenceConverter() },
		};

		internal static bool HasAttribute (MemberInfo m, string name) {
			foreach (object a in m.GetCustomAttributes(true)) {
				string n = a.GetType().Name;
				if (n == name || n == name + "Attribute") return true;
			}
			return false;
		}

		internal static bool IsList (Type t) {
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		internal static bool IsSerializableType (Type t) {
			return IsSerializableType(t, true);
		}

		static bool IsSerializableType (Type t, bool allowCollection) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer || t == typeof(object)) return false;
			if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			if (IsList(t)) return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
			if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
			if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)) return false;
			if (t.IsAbstract || t.IsGenericTypeDefinition) return false;
			return t.IsSerializable;
		}

		internal static bool IsSerializedField (FieldInfo f) {
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (!f.IsPublic && !HasAttribute(f, "SerializeField")) return false;
			return IsSerializableType(f.FieldType);
		}

		// The serialized fields of a type and its bases (most derived first; a hidden base field is skipped).
		internal static FieldInfo[] SerializedFields (Type type) {
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			HashSet<string> names = new HashSet<string>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (IsSerializedField(f) && names.Add(f.Name)) list.Add(f);
				}
			}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		// Fields an Instantiate copies: every field of engine parts, serialized fields of the project's scripts.
		static FieldInfo[] CopiedFields (Type type) {
			FieldInfo[] fields;
			if (copyCache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			Assembly engine = typeof(Object).Assembly;
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (t.Assembly == engine ? !f.IsLiteral : IsSerializedField(f)) list.Add(f);
				}
			}
			fields = list.ToArray();
			copyCache[type] = fields;
			return fields;
		}

		internal static void CopyFields (Component from, Component to, Dictionary<object, object> map) {
			Behaviour b = from as Behaviour;
			if ((object)b != null) ((Behaviour)to).enabledFlag = b.enabledFlag;
			foreach (FieldInfo f in CopiedFields(from.GetType())) {
				try {
					f.SetValue(to, Map(f.GetValue(from), map, 0));
				} catch (Exception) {
				}
			}
		}

		// A value as the copy sees it: references into the cloned tree point at the clone's parts,
		// serialized containers and [Serializable] classes are copied by value.
		static object Map (object v, Dictionary<object, object> map, int depth) {
			if (v == null) return null;
			Object o = v as Object;
			if ((object)o != null) {
				if (o.destroyed) return null;
				object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if (t.IsValueType || v is string || depth > 8) return v;
			if (t.IsArray) {
				Array a = (Array)v;
				if (a.Rank != 1) return v;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (IsList(t)) {
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) copy.Add(Map(item, map, depth + 1));
				return copy;
			}
			if (IsSerializableType(t, false) && !t.IsAbstract) {
				object copy;
				try {
					copy = Activator.CreateInstance(t, true);
				} catch (Exception) {
					return v;
				}
				foreach (FieldInfo f in SerializedFields(t)) f.SetValue(copy, Map(f.GetValue(v), map, depth + 1));
				return copy;
			}
			return v;
		}

		// A blank engine object: its parameterless constructor, or the shortest one given default arguments.
		internal static Object CreateBlank (Type type) {
			if (type.IsAbstract) return null;
			try {
				ConstructorInfo best = null;
				foreach (ConstructorInfo c in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (best == null || c.GetParameters().Length < best.GetParameters().Length) best = c;
				}
				if (best == null) return null;
				ParameterInfo[] ps = best.GetParameters();
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++) args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
				return (Object)best.Invoke(args);
			} catch (Exception) {
				return null;
			}
		}

		// A type itself, or for an abstract one its nearest concrete component subclass in the loaded assemblies.
		internal static Type Concrete (Type type) {
			if (!type.IsAbstract && !type.IsInterface) return type;
			Type found;
			if (concreteCache.TryGetValue(type, out found)) return found;
			found = null;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies()) {
				foreach (Type t in TypesOf(asm)) {
					if (t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition || !type.IsAssignableFrom(t) || !typeof(Component).IsAssignableFrom(t)) continue;
					if (found == null || Closer(t, found, type)) found = t;
				}
			}
			concreteCache[type] = found;
			return found;
		}

		static Dictionary<string, List<Type>> componentsByName;
		static int assemblyCount;

		// The concrete component type of the given simple name that is a T, if there is one.
		internal static Type Named (string name, Type type) {
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			if (componentsByName == null || assemblies.Length != assemblyCount) {
				componentsByName = new Dictionary<string, List<Type>>();
				assemblyCount = assemblies.Length;
				foreach (Assembly asm in assemblies) {
					foreach (Type t in TypesOf(asm)) {
						if (t.IsAbstract || t.IsGenericTypeDefinition || !typeof(Component).IsAssignableFrom(t)) continue;
						List<Type> list;
						if (!componentsByName.TryGetValue(t.Name, out list)) componentsByName[t.Name] = list = new List<Type>();
						list.Add(t);
					}
				}
			}
			List<Type> found;
			if (string.IsNullOrEmpty(name) || !componentsByName.TryGetValue(name, out found)) return null;
			foreach (Type t in found) {
				if (type.IsAssignableFrom(t)) return t;
			}
			return null;
		}

		static Type[] TypesOf (Assembly asm) {
			try {
				return asm.GetTypes();
			} catch (ReflectionTypeLoadException e) {
				return e.Types.Where(t => t != null).ToArray();
			}
		}

		static int Distance (Type t, Type from) {
			int d = 0;
			for (Type b = t; b != null && b != from; b = b.BaseType) d++;
			return d;
		}

		// Nearest in inheritance, then the shorter name, then by name.
		static bool Closer (Type a, Type b, Type from) {
			int da = Distance(a, from), db = Distance(b, from);
			if (da != db) return da < db;
			if (a.FullName.Length != b.FullName.Length) return a.FullName.Length < b.FullName.Length;
			return string.CompareOrdinal(a.FullName, b.FullName) < 0;
		}

		class FieldResolver : DefaultContractResolver {
			protected override List<MemberInfo> GetSerializableMembers (Type objectType) {
				List<MemberInfo> members = new List<MemberInfo>();
				if (objectType.Namespace == "UnityEngine" && objectType.IsValueType) {
					foreach (FieldInfo f in objectType.GetFields(BindingFlags.Instance | BindingFlags.Public)) members.Add(f);
					return members;
				}
				foreach (FieldInfo f in SerializedFields(objectType)) members.Add(f);
				return members;
			}

			protected override JsonProperty CreateProperty (MemberInfo member, MemberSerialization memberSerialization) {
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = true;
				p.Writable = true;
				return p;
			}
		}

		// An engine object in a data asset is written as its Resources path (or inline, for a ScriptableObject).
		class ObjectReferenceConverter : JsonConverter {
			public override bool CanWrite { get { return false; } }

			public override bool CanConvert (Type objectType) {
				return typeof(Object).IsAssignableFrom(objectType);
			}

			public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
				JToken token = JToken.Load(reader);
				if (token.Type == JTokenType.String) return Resources.LoadAsset((string)token, objectType);
				if (token.Type == JTokenType.Object && typeof(ScriptableObject).IsAssignableFrom(objectType) && !objectType.IsAbstract) {
					object instance = Activator.CreateInstance(objectType, true);
					using (JsonReader r = token.CreateReader()) serializer.Populate(r, instance);
					return instance;
				}
				return null;
			}

			public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer) {
				throw new NotSupportedException();
			}
		}
	}
}
