// The scenes of the build (0: the persistent objects, 1: the menu, 2-19: the maps) and the small
// helpers that place objects as the Unity editor would: named, tagged, parented, with components
// and their serialized fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public static partial class Scenes
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static void Build(int level)
    {
        if (level == 0)
            BuildPersistent();
        else if (level == 1)
            BuildMenu();
        else
            BuildMap(level);
    }

    public static GameObject Obj(string name, Transform parent = null, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        if (tag != null)
            go.tag = tag;
        return go;
    }

    public static GameObject Obj(string name, Transform parent, Vector3 localPosition)
    {
        GameObject go = Obj(name, parent);
        go.transform.localPosition = localPosition;
        return go;
    }

    public static Material Mat(string name)
    {
        return new Material(Shader.Find("Diffuse")) { name = name };
    }

    public static BoxCollider Trigger(GameObject go, Vector3 size)
    {
        BoxCollider box = Add<BoxCollider>(go);
        box.isTrigger = true;
        box.size = size;
        return box;
    }

    // AddComponent, then what Unity's serializer gives a placed component: no null text, array,
    // list or plain serializable object in its serialized fields.
    public static T Add<T>(GameObject go) where T : Component
    {
        T c = go.AddComponent<T>();
        for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                if (f.GetValue(c) != null || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    continue;
                Type ft = f.FieldType;
                if (ft == typeof(string))
                    f.SetValue(c, "");
                else if (ft.IsArray)
                    f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) || ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !ft.IsSubclassOf(typeof(UnityEngine.Object)) && ft.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(ft));
            }
        return c;
    }

    public static T Add<T>(string name, Transform parent) where T : Component
    {
        return Add<T>(Obj(name, parent));
    }

    // A serialized field, private too, declared on the type or a base type.
    static FieldInfo Field(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, Fields);
            if (f != null)
                return f;
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    public static void Set(object target, string field, object value)
    {
        Field(target, field).SetValue(target, value);
    }

    // A JSON value read into a field's type: numbers, text, enum names, arrays, Material (by name)
    // and serializable objects by field name.
    static object Read(JsonElement e, Type t)
    {
        if (t == typeof(string))
            return e.GetString();
        if (t.IsEnum)
            return Enum.Parse(t, e.GetString());
        if (t == typeof(int))
            return e.GetInt32();
        if (t == typeof(float))
            return e.GetSingle();
        if (t == typeof(bool))
            return e.GetBoolean();
        if (t == typeof(Material))
        {
            Material pattern = Mat(e.GetString());
            pattern.mainTexture = new Texture2D { name = pattern.name };
            return pattern;
        }
        if (t.IsArray)
        {
            Array a = Array.CreateInstance(t.GetElementType(), e.GetArrayLength());
            int i = 0;
            foreach (JsonElement item in e.EnumerateArray())
                a.SetValue(Read(item, t.GetElementType()), i++);
            return a;
        }
        object o = Activator.CreateInstance(t);
        Fill(o, e);
        return o;
    }

    static void Fill(object o, JsonElement e)
    {
        foreach (JsonProperty p in e.EnumerateObject())
        {
            FieldInfo f = Field(o, p.Name);
            f.SetValue(o, Read(p.Value, f.FieldType));
        }
    }

    // A file of src/Resources (copied beside the program).
    static JsonElement Json(string file)
    {
        return JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", file))).RootElement;
    }

    public static Car[] Cars()
    {
        return (Car[])Read(Json("CarData.json").GetProperty("_cars"), typeof(Car[]));
    }
}
