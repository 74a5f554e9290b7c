// The host's part of a scene file: objects, components and their inspector values, made in code.
using UnityEngine;

public static class Kit
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    // A screen text at a viewport position (0..1, y up).
    public static GUIText Text(string name, Transform parent, string text, float x, float y)
    {
        GameObject go = Obj(name, parent);
        go.transform.position = new Vector3(x, y, 0);
        GUIText t = go.AddComponent<GUIText>();
        t.text = text;
        return t;
    }

    public static BoxCollider Box(GameObject go, float sx, float sy, float sz, float cy = 0)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(sx, sy, sz);
        box.center = new Vector3(0, cy, 0);
        return box;
    }

    // A solid block: collider and renderer.
    public static GameObject Block(string name, Transform parent, Vector3 pos, Vector3 size, string layer = "Default", string tag = "Untagged")
    {
        GameObject go = Obj(name, parent, pos.x, pos.y, pos.z);
        go.layer = LayerMask.NameToLayer(layer);
        go.tag = tag;
        Box(go, size.x, size.y, size.z);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    // A menu of texts laid out from (x, y) down (vertical) or to the right; the items link to
    // their neighbours.
    public static GUIMenuControl Menu(string name, Transform parent, bool vertical, float x, float y, float step, params string[] items)
    {
        GameObject go = Obj(name, parent);
        GUIMenuControl menu = go.AddComponent<GUIMenuControl>();
        menu.menuItems = new MenuItem[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            string[] parts = items[i].Split('=');
            GUIText t = Text(parts[0], go.transform, parts.Length > 1 ? parts[1] : parts[0], vertical ? x : x + i * step, vertical ? y - i * step : y);
            MenuItem item = new MenuItem { text = t, cancel = parts[0] == "Back" };
            int prev = i > 0 ? i - 1 : -1, next = i < items.Length - 1 ? i + 1 : -1;
            if (vertical) { item.upIndex = prev; item.downIndex = next; }
            else { item.leftIndex = prev; item.rightIndex = next; }
            menu.menuItems[i] = item;
        }
        return menu;
    }
}
