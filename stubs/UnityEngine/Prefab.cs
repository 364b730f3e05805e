// Stand-in for Unity's prefab/scene serialization (not Unity API): builds object trees from the JSON prefab format
// (Resources/<path>.json, host/scenes/<name>.json) and deep-copies trees for Object.Instantiate. Also Resources.
//
// Prefab format (one object spec):
//   { "<member>": value, "+<Child>": spec, "type": "TypeName", "components": ["TypeName", ...],
//     "active": bool, "layer": int|"layerName", "position": [x,y(,z)], "scale": [x,y(,z)] }
//   - root component type: the type asked (Resources.Load<T>/Load(path, typeof(T)), Build(spec, name, type)), else "type".
//   - "<member>": a field (any visibility) or settable property of the object's components (main first).
//     value: number | string | bool | enum name(s) | null | [ ... ] (array, List<T>, or Vector2/3/4, Quaternion,
//     Color, Rect by their fields in order) | { spec } (a new child named <member> holding the member's type,
//     or "type" if given; GameObject -> the child, Transform -> its transform; a plain class/struct gets its fields set).
//     For array/List elements that are specs the children are named <member>0, <member>1, ... (a "name" key renames).
//     A string into a GameObject/Component member is a reference: "." = this object, else a path ("a/b") below this
//     object, then below/at a built root, then any object of that name in the built trees or the scene.
//     A string into another Object type (Sprite, Font, AudioClip, Material, Texture...) makes a placeholder so named.
//   - "+<Child>": a further child named <Child> ("type" gives its component, if any).
//   - "components": extra component types added to the object after the main one.
//   - "active", "layer", "position" (localPosition), "scale" (localScale) set the object itself; these key names,
//     "type" and "components" are reserved. "name" renames the object.
// Scene file: { "+<RootName>": spec, ... }; every root is built inactive, references resolved, then all activated.
// API: Prefab.Build(JsonElement spec, string name, Type type = null), Prefab.BuildScene(JsonElement scene),
// Prefab.BuildFile(string path) (a scene file), Prefab.FindType(string name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Prefab
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		static bool loadedAll;
		// a type by full or simple name, from the loaded assemblies, else from every dll beside the program
		public static Type FindType(string name) {
			if (types.TryGetValue(name, out var t)) return t;
			t = Search(name);
			if (t == null && !loadedAll) {
				loadedAll = true;
				var have = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetName().Name));
				foreach (var dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
					if (!have.Contains(Path.GetFileNameWithoutExtension(dll)))
						try { System.Runtime.Loader.AssemblyLoadContext.Default.LoadFromAssemblyPath(dll); } catch (Exception) { }
				t = Search(name);
			}
			if (t == null) Debug.LogError("Prefab: unknown type " + name);
			return types[name] = t;
		}
		static Type Search(string name) {
			Type t = null;
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] ts;
				try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
				t = ts.FirstOrDefault(x => x.FullName == name) ?? t ?? ts.FirstOrDefault(x => x.Name == name && !x.IsNested && x.IsPublic);
				if (t != null && t.FullName == name) break;
			}
			return t;
		}

		// builds one object (active, in the scene) from a spec
		public static GameObject Build(JsonElement spec, string name, Type type = null) {
			var b = new Builder();
			var go = b.Make(spec, name, type, null, true);
			b.Finish();
			if (go.activeSelf) { go.active = false; go.SetActive(true); }
			return go;
		}
		// builds a scene: every "+Name" entry is a root object; returns the roots
		public static List<GameObject> BuildScene(JsonElement scene) {
			var b = new Builder();
			var list = new List<GameObject>();
			foreach (var p in scene.EnumerateObject())
				if (p.Name.StartsWith("+")) list.Add(b.Make(p.Value, p.Name.Substring(1), null, null, true));
				else Debug.LogWarning("Prefab: scene key ignored: " + p.Name);
			b.Finish();
			foreach (var go in list) if (go.activeSelf) { go.active = false; go.SetActive(true); }
			return list;
		}
		public static List<GameObject> BuildFile(string path) {
			using var doc = JsonDocument.Parse(File.ReadAllText(path), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
			return BuildScene(doc.RootElement);
		}
		// builds a prefab asset: inactive and outside the scene
		internal static Object BuildAsset(JsonElement spec, string name, Type type) {
			if (type == null && spec.ValueKind == JsonValueKind.Object && spec.TryGetProperty("type", out var tn)) type = FindType(tn.GetString());
			if (type != null && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && type != typeof(Object)) {
				var o = NewObject(type, name);
				if (spec.ValueKind == JsonValueKind.Object) new Builder().SetMembers(o, spec);
				return o;
			}
			var b = new Builder();
			var go = b.Make(spec, name, type, null, false);
			b.Finish();
			return go;
		}

		static Object NewObject(Type t, string name) {
			Object o;
			try { o = (Object)Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { o = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
			o.name = name;
			return o;
		}

		static readonly HashSet<string> reserved = new HashSet<string> { "type", "components", "active", "layer", "position", "scale" };

		class Builder
		{
			readonly List<GameObject> built = new List<GameObject>();
			readonly List<(string path, Type type, GameObject owner, Action<object> set)> refs = new List<(string, Type, GameObject, Action<object>)>();

			internal GameObject Make(JsonElement spec, string name, Type type, Transform parent, bool inScene) {
				var go = new GameObject(name, inScene && parent == null);
				if (parent == null) built.Add(go);
				go.active = false;
				if (parent != null) go.transform.SetParent(parent, false);
				if (spec.ValueKind != JsonValueKind.Object) { go.active = true; return go; }
				if (spec.TryGetProperty("type", out var tn) && FindType(tn.GetString()) is Type st && (type == null || type.IsAssignableFrom(st))) type = st;
				if (type != null && typeof(Component).IsAssignableFrom(type)) go.AddComponent(type);
				if (spec.TryGetProperty("components", out var cs)) foreach (var c in cs.EnumerateArray()) { var ct = FindType(c.GetString()); if (ct != null) go.AddComponent(ct); }
				bool active = true;
				foreach (var p in spec.EnumerateObject()) {
					var v = p.Value;
					switch (p.Name) {
						case "type": case "components": break;
						case "active": active = v.GetBoolean(); break;
						case "layer": go.layer = v.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(v.GetString()) : v.GetInt32(); break;
						case "position": go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3), go, p.Name); break;
						case "scale": go.transform.localScale = (Vector3)Convert(v, typeof(Vector3), go, p.Name); break;
						default:
							if (p.Name.StartsWith("+")) { Make(v, p.Name.Substring(1), null, go.transform, inScene); break; }
							if (!SetOnComponents(go, p.Name, v)) {
								if (p.Name == "name") go.name = v.GetString();
								else Debug.LogWarning("Prefab: no member '" + p.Name + "' on " + name);
							}
							break;
					}
				}
				go.active = active;
				return go;
			}

			bool SetOnComponents(GameObject go, string member, JsonElement v) {
				foreach (var c in go.components.Skip(1).Concat(go.components.Take(1)))
					if (SetMember(c, member, v, go)) return true;
				return false;
			}
			internal void SetMembers(object target, JsonElement spec) {
				foreach (var p in spec.EnumerateObject())
					if (p.Name != "type" && !SetMember(target, p.Name, p.Value, null)) Debug.LogWarning("Prefab: no member '" + p.Name + "' on " + target.GetType().Name);
			}
			bool SetMember(object target, string member, JsonElement v, GameObject owner) {
				for (var t = target.GetType(); t != null; t = t.BaseType) {
					var f = typeof(Component).IsAssignableFrom(t) && t != typeof(Component) || !typeof(Object).IsAssignableFrom(t) ? t.GetField(member, All) : null;
					if (f != null && !f.IsInitOnly) { Assign(v, f.FieldType, owner, member, x => f.SetValue(target, x)); return true; }
					var pr = t.GetProperty(member, All);
					if (pr != null && pr.CanWrite && pr.GetIndexParameters().Length == 0) { Assign(v, pr.PropertyType, owner, member, x => pr.SetValue(target, x)); return true; }
				}
				return false;
			}
			void Assign(JsonElement v, Type t, GameObject owner, string member, Action<object> set) {
				if (v.ValueKind == JsonValueKind.String && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))) {
					refs.Add((v.GetString(), t, owner, set));
					return;
				}
				set(Convert(v, t, owner, member, set));
			}

			object Convert(JsonElement v, Type t, GameObject owner, string member, Action<object> set = null) {
				switch (v.ValueKind) {
					case JsonValueKind.Null: case JsonValueKind.Undefined: return t.IsValueType ? Activator.CreateInstance(t) : null;
					case JsonValueKind.True: case JsonValueKind.False:
						return t == typeof(string) ? v.GetBoolean().ToString() : System.Convert.ChangeType(v.GetBoolean(), t);
					case JsonValueKind.Number:
						if (t.IsEnum) return Enum.ToObject(t, v.GetInt64());
						if (t == typeof(object)) return v.GetDouble();
						if (t == typeof(string)) return v.GetRawText();
						return System.Convert.ChangeType(v.GetDouble(), Nullable.GetUnderlyingType(t) ?? t, System.Globalization.CultureInfo.InvariantCulture);
					case JsonValueKind.String: {
						string s = v.GetString();
						if (t == typeof(string) || t == typeof(object)) return s;
						if (t.IsEnum) return Enum.Parse(t, s, true);
						if (typeof(Object).IsAssignableFrom(t)) return NewObject(t, s);
						return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
					}
					case JsonValueKind.Array: {
						var items = v.EnumerateArray().ToList();
						if (t.IsArray) {
							var et = t.GetElementType(); var arr = Array.CreateInstance(et, items.Count);
							for (int i = 0; i < items.Count; i++) { int k = i; Element(items[i], et, owner, member + i, x => arr.SetValue(x, k)); }
							return arr;
						}
						if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
							var et = t.GetGenericArguments()[0]; var list = (IList)Activator.CreateInstance(t);
							for (int i = 0; i < items.Count; i++) list.Add(et.IsValueType ? Activator.CreateInstance(et) : null);
							for (int i = 0; i < items.Count; i++) { int k = i; Element(items[i], et, owner, member + i, x => list[k] = x); }
							return list;
						}
						// structs (Vector2/3/4, Quaternion, Color, Rect...): public fields in order
						object o = Activator.CreateInstance(t);
						if (t == typeof(Color)) o = new Color(0, 0, 0);
						var fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
						for (int i = 0; i < items.Count && i < fs.Length; i++) fs[i].SetValue(o, Convert(items[i], fs[i].FieldType, owner, member));
						return o;
					}
					case JsonValueKind.Object: {
						if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) {
							if (owner == null) throw new InvalidOperationException("Prefab: child spec outside an object: " + member);
							var child = Make(v, member, t == typeof(GameObject) || t == typeof(Transform) ? null : t, owner.transform, !owner.isAsset);
							return t == typeof(GameObject) ? child : t == typeof(Transform) ? child.transform : (object)child.GetComponent(t);
						}
						if (typeof(Object).IsAssignableFrom(t)) { var uo = NewObject(t, member); SetMembers(uo, v); return uo; }
						var plain = t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true);
						foreach (var p in v.EnumerateObject()) {
							var f = t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
							if (f != null) f.SetValue(plain, Convert(p.Value, f.FieldType, owner, p.Name));
							else Debug.LogWarning("Prefab: no field '" + p.Name + "' on " + t.Name);
						}
						return plain;
					}
				}
				return null;
			}
			void Element(JsonElement v, Type et, GameObject owner, string name, Action<object> set) {
				if (v.ValueKind == JsonValueKind.String && (et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et))) { refs.Add((v.GetString(), et, owner, set)); return; }
				set(Convert(v, et, owner, name, set));
			}

			internal void Finish() {
				foreach (var r in refs) {
					var go = Locate(r.path, r.owner);
					if (go == null) { Debug.LogError("Prefab: reference not found: " + r.path); continue; }
					object val = r.type == typeof(GameObject) ? go : r.type == typeof(Transform) ? go.transform : (object)go.GetComponent(r.type);
					if (val == null) Debug.LogError("Prefab: " + r.path + " has no " + r.type.Name);
					else r.set(val);
				}
			}
			GameObject Locate(string path, GameObject owner) {
				if (path == "." && owner != null) return owner;
				if (owner != null && owner.transform.Find(path) is Transform t1) return t1.gameObject;
				foreach (var root in built) {
					if (root.name == path) return root;
					if (path.StartsWith(root.name + "/") && root.transform.Find(path.Substring(root.name.Length + 1)) is Transform t2) return t2.gameObject;
				}
				string last = path.Split('/').Last();
				foreach (var root in built) {
					var hit = root.GetComponentsInChildren<Transform>(true).FirstOrDefault(x => x.gameObject.name == last);
					if (hit != null) return hit.gameObject;
				}
				return Engine.AllTransforms(true).FirstOrDefault(x => x.gameObject.name == last)?.gameObject;
			}
		}

		// ---- Instantiate: deep copy of a tree ----
		internal static Object Clone(Object original) {
			var go = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Clone(go, map);
			return (Object)map[original];
		}
		static GameObject Clone(GameObject original, Dictionary<object, object> map) {
			var copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = original.transform.position;
			bool asset = original.transform.root.gameObject.isAsset;
			foreach (var kv in map.ToList())
				if (kv.Key is Component src && !(src is Transform)) CopyFields(src, kv.Value, src.GetType(), map, asset);
			if (original.activeSelf) copy.SetActive(true);
			return copy;
		}
		static GameObject CopyTree(GameObject g, Transform parent, Dictionary<object, object> map) {
			var c = new GameObject(g.name, parent == null);
			c.active = parent == null ? false : g.activeSelf;
			c.layer = g.layer;
			if (parent != null) c.transform.SetParent(parent, false);
			var t = c.transform;
			t.localPosition = g.transform.localPosition; t.rotation = g.transform.rotation; t.localScale = g.transform.localScale;
			map[g] = c; map[g.transform] = t;
			foreach (var comp in g.components) {
				if (comp is Transform || comp.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(comp.GetType(), true);
				nc.go = c;
				c.components.Add(nc);
				map[comp] = nc;
			}
			foreach (var ch in g.transform.children) if (!ch.gameObject.destroyed) CopyTree(ch.gameObject, t, map);
			return c;
		}
		// stand-in types: every field; game types: public and [SerializeField] fields (Unity's serialized state),
		// and every field when the original is a prefab asset (it never ran, so it holds only its spec's values)
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, bool asset) {
			bool stub = true;
			for (var t = type; t != null && t != typeof(Component) && t != typeof(object) && t != typeof(Object); t = t.BaseType) {
				stub = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(All)) {
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!stub && !asset && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (Copyable(f.FieldType)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}
		static bool Copyable(Type t) {
			if (t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
			return t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true && t != typeof(object);
		}
		static object CopyValue(object v, Dictionary<object, object> map) {
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (map.TryGetValue(v, out var done)) return done;
			if (v is Array a) {
				var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				var nl = (IList)Activator.CreateInstance(v.GetType());
				map[v] = nl;
				foreach (var x in l) nl.Add(CopyValue(x, map));
				return nl;
			}
			if (!Copyable(v.GetType())) return v;
			var n = Activator.CreateInstance(v.GetType(), true);
			map[v] = n;
			for (var t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(All)) if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(n, CopyValue(f.GetValue(v), map));
			return n;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static Object Load(string path) { return Load(path, null); }
		public static Object Load(string path, Type systemTypeInstance) {
			if (!cache.TryGetValue(path, out var asset)) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
				if (File.Exists(file)) {
					using var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
					asset = Prefab.BuildAsset(doc.RootElement, Path.GetFileName(path), systemTypeInstance);
				}
				cache[path] = asset;
			}
			if (asset == null) return null;
			var t = systemTypeInstance;
			if (t == null || t == typeof(Object) || t.IsInstanceOfType(asset)) return asset;
			if (asset is GameObject g && typeof(Component).IsAssignableFrom(t)) return g.GetComponent(t);
			return null;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}
