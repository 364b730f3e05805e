// Stand-in for Unity's prefab/scene serialization (not Unity API): builds object trees from the JSON prefab format
// (Resources/<path>.json, host/scenes/<name>.json) and deep-copies trees for Object.Instantiate. Also Resources.
//
// Prefab format (one object spec):
//   { "<member>": value, "+<Child>": spec, "type": "TypeName", "components": ["TypeName", ...],
//     "active": bool, "layer": "layerName", "position": [x, y(, z)] }
//   - root component type: the type asked (Resources.Load(path, type), Build(spec, name, type)), else "type".
//   - "<member>": a field (any visibility) or settable property of the object's components ("name" renames it).
//     value: number | string | bool | enum name | [ ... ] (array, List<T>, or a struct such as Vector3 by its
//     fields in order) | { spec } (a new child named <member> holding the member's type; the children of an array
//     or List are named <member>0, <member>1, ...).
//     A string into a GameObject/Component member is a reference: "." = this object, else a path ("a/b") below
//     this object, else a built root or a path below one. A string into another Object type (Sprite, Font,
//     AudioClip...) makes a placeholder so named.
//   - "+<Child>": a further child named <Child>; "components": more component types after the main one.
// Scene file: { "+<RootName>": spec, ... }; every root is built inactive, references resolved, then all activated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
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
		// a public type by simple name, from the loaded assemblies, else from every dll beside the program
		static Type FindType(string name) {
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
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] ts;
				try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
				var t = ts.FirstOrDefault(x => x.Name == name && !x.IsNested && x.IsPublic);
				if (t != null) return t;
			}
			return null;
		}

		// builds one object (active, in the scene) from a spec
		public static GameObject Build(JsonElement spec, string name, Type type = null) {
			var b = new Builder();
			var go = b.Make(spec, name, type, null, true);
			b.Finish();
			Activate(go);
			return go;
		}
		// builds a scene file: every "+Name" entry is a root object
		public static void BuildFile(string path) {
			using var doc = JsonDocument.Parse(File.ReadAllText(path));
			var b = new Builder();
			var roots = doc.RootElement.EnumerateObject().Select(p => b.Make(p.Value, p.Name.Substring(1), null, null, true)).ToList();
			b.Finish();
			foreach (var go in roots) Activate(go);
		}
		static void Activate(GameObject go) {
			if (go.activeSelf) { go.active = false; go.SetActive(true); }
		}
		// builds a prefab asset: inactive and outside the scene; a plain asset type (Font) is a placeholder
		internal static Object BuildAsset(JsonElement spec, string name, Type type) {
			if (type == null && spec.TryGetProperty("type", out var tn)) type = FindType(tn.GetString());
			if (type != null && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && type != typeof(Object)) return NewObject(type, name);
			var b = new Builder();
			var go = b.Make(spec, name, type, null, false);
			b.Finish();
			return go;
		}

		static Object NewObject(Type t, string name) {
			var o = (Object)Activator.CreateInstance(t, true);
			o.name = name;
			return o;
		}

		class Builder
		{
			readonly List<GameObject> built = new List<GameObject>();
			readonly List<(string path, Type type, GameObject owner, Action<object> set)> refs = new List<(string, Type, GameObject, Action<object>)>();

			internal GameObject Make(JsonElement spec, string name, Type type, Transform parent, bool inScene) {
				var go = new GameObject(name, inScene && parent == null);
				if (parent == null) built.Add(go);
				go.active = false;
				if (parent != null) go.transform.SetParent(parent, false);
				if (spec.TryGetProperty("type", out var tn) && FindType(tn.GetString()) is Type st && (type == null || type.IsAssignableFrom(st))) type = st;
				if (type != null && typeof(Component).IsAssignableFrom(type)) go.AddComponent(type);
				if (spec.TryGetProperty("components", out var cs)) foreach (var c in cs.EnumerateArray()) { var ct = FindType(c.GetString()); if (ct != null) go.AddComponent(ct); }
				bool active = true;
				foreach (var p in spec.EnumerateObject()) {
					var v = p.Value;
					switch (p.Name) {
						case "type": case "components": break;
						case "active": active = v.GetBoolean(); break;
						case "layer": go.layer = LayerMask.NameToLayer(v.GetString()); break;
						case "position": go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3), go, p.Name); break;
						default:
							if (p.Name.StartsWith("+")) Make(v, p.Name.Substring(1), null, go.transform, inScene);
							else if (!go.components.Skip(1).Concat(go.components.Take(1)).Any(c => SetMember(c, p.Name, v)))
								Debug.LogWarning("Prefab: no member '" + p.Name + "' on " + name);
							break;
					}
				}
				go.active = active;
				return go;
			}

			bool SetMember(Component target, string member, JsonElement v) {
				for (var t = target.GetType(); t != null; t = t.BaseType) {
					var f = t.IsSubclassOf(typeof(Component)) ? t.GetField(member, All) : null;
					if (f != null && !f.IsInitOnly) { Assign(v, f.FieldType, target.gameObject, member, x => f.SetValue(target, x)); return true; }
					var pr = t.GetProperty(member, All);
					if (pr != null && pr.CanWrite) { Assign(v, pr.PropertyType, target.gameObject, member, x => pr.SetValue(target, x)); return true; }
				}
				return false;
			}
			void Assign(JsonElement v, Type t, GameObject owner, string member, Action<object> set) {
				if (v.ValueKind == JsonValueKind.String && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))) refs.Add((v.GetString(), t, owner, set));
				else set(Convert(v, t, owner, member));
			}

			object Convert(JsonElement v, Type t, GameObject owner, string member) {
				switch (v.ValueKind) {
					case JsonValueKind.True: case JsonValueKind.False: return v.GetBoolean();
					case JsonValueKind.Number: return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
					case JsonValueKind.String:
						string s = v.GetString();
						if (t.IsEnum) return Enum.Parse(t, s, true);
						return typeof(Object).IsAssignableFrom(t) ? NewObject(t, s) : s;
					case JsonValueKind.Array: {
						var items = v.EnumerateArray().ToList();
						if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
							var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
							var list = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
							for (int i = 0; i < items.Count; i++) {
								var x = Convert(items[i], et, owner, member + i);
								if (t.IsArray) list[i] = x; else list.Add(x);
							}
							return list;
						}
						// a struct (Vector2, Vector3): its public fields in order
						object o = Activator.CreateInstance(t);
						var fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
						for (int i = 0; i < items.Count && i < fs.Length; i++) fs[i].SetValue(o, Convert(items[i], fs[i].FieldType, owner, member));
						return o;
					}
					default: {
						// a spec: a new child holding a component of the member's type
						var child = Make(v, member, t == typeof(GameObject) ? null : t, owner.transform, !owner.isAsset);
						return t == typeof(GameObject) ? child : (object)child.GetComponent(t);
					}
				}
			}

			internal void Finish() {
				foreach (var r in refs) {
					var go = Locate(r.path, r.owner);
					if (go == null) Debug.LogError("Prefab: reference not found: " + r.path);
					else r.set(r.type == typeof(GameObject) ? go : (object)go.GetComponent(r.type));
				}
			}
			GameObject Locate(string path, GameObject owner) {
				if (path == ".") return owner;
				if (owner.transform.Find(path) is Transform t1) return t1.gameObject;
				foreach (var root in built) {
					if (root.name == path) return root;
					if (path.StartsWith(root.name + "/") && root.transform.Find(path.Substring(root.name.Length + 1)) is Transform t2) return t2.gameObject;
				}
				return null;
			}
		}

		// ---- Instantiate: deep copy of a tree ----
		internal static Object Clone(Object original) {
			var go = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = CopyTree(go, null, map);
			copy.name = go.name + "(Clone)";
			copy.transform.localPosition = go.transform.position;
			bool asset = go.transform.root.gameObject.isAsset;
			foreach (var kv in map.ToList())
				if (kv.Key is Component src && !(src is Transform)) CopyFields(src, kv.Value, map, asset);
			if (go.activeSelf) copy.SetActive(true);
			return (Object)map[original];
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
		// stand-in types: every field; game types: public fields (Unity's serialized state), and every field when the
		// original is a prefab asset (it never ran, so it holds only its spec's values). Of a field, only what Unity
		// serializes is copied: values, strings, Objects (pointed at their copies), arrays and Lists of them.
		static void CopyFields(Component src, object dst, Dictionary<object, object> map, bool asset) {
			for (var t = src.GetType(); t != typeof(Component); t = t.BaseType) {
				bool stub = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(All))
					if (!f.IsInitOnly && (stub || asset || f.IsPublic) && Copyable(f.FieldType)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
			}
		}
		static bool Copyable(Type t) {
			return t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}
		static object CopyValue(object v, Dictionary<object, object> map) {
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (!(v is IList l)) return v;
			if (map.TryGetValue(v, out var done)) return done;
			var n = v is Array ? Array.CreateInstance(v.GetType().GetElementType(), l.Count) : (IList)Activator.CreateInstance(v.GetType());
			map[v] = n;
			for (int i = 0; i < l.Count; i++) {
				var x = CopyValue(l[i], map);
				if (v is Array) n[i] = x; else n.Add(x);
			}
			return n;
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static Object Load(string path, Type systemTypeInstance = null) {
			if (!cache.TryGetValue(path, out var asset)) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
				if (File.Exists(file)) {
					using var doc = JsonDocument.Parse(File.ReadAllText(file));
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
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
