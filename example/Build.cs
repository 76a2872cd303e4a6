/*
 * The scene editor's part: helpers that make objects, add and set up components, and fill the
 * serialized private fields that an inspector would.
 */
using System;
using System.Reflection;
using UnityEngine;

public static class Build
{
    public const int PlayerLayer = 8;
    public const int WallLayer = 9;
    public const int EnemyLayer = 10;

    public static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, string tag = "Untagged", int layer = 0)
    {
        var go = new GameObject(name) { tag = tag, layer = layer };
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(this GameObject go, Action<T> setUp = null) where T : Component
    {
        T component = go.AddComponent<T>();
        setUp?.Invoke(component);
        return component;
    }

    // Sets a field by name, private [SerializeField] ones too.
    public static void Field(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false) =>
        go.Add<BoxCollider2D>(b =>
        {
            b.size = new Vector2(width, height);
            b.isTrigger = trigger;
        });

    // A blank clip of the given length.
    public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);

    public static AudioSource Sound(GameObject go, string clip, float seconds, bool loop = false) =>
        go.Add<AudioSource>(s =>
        {
            s.clip = Clip(clip, seconds);
            s.loop = loop;
        });
}
