// The level editor scene ("Editor"), as its scene file would lay it out. The editor camera looks
// down on the level from above: a world unit is 18 pixels and the screen centre (640, 360) is the
// origin. The object camera looks down the same way on the palette at x = 1000.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class EditorScene
{
    /// <summary>
    /// Creates the editor, the level and the file dialog, and wires each one to the editor through
    /// its fields. The level is assigned to the editor before its lists are filled, and the dialog
    /// stays hidden until something reactivates it.
    /// </summary>
    public static void Build()
    {
        LayerMask.NameToLayer("Floor");
        GameObject editorObject = Kit.Obj("Editor");
        EditorControl editor = editorObject.AddComponent<EditorControl>();
        // Two single-layer masks: one holds only Default, the other only Floor. Palette puts
        // floors on Floor and walls, items and enemies on Default, so the editor can tell the two
        // apart.
        editor.mask1 = LayerMask.GetMask("Default");
        editor.mask2 = LayerMask.GetMask("Floor");
        // Orthographic size 20 means half the view height is 20 world units. With the screen
        // centre at y = 360 (a 720-pixel screen), that gives 360 / 20 = 18 pixels per unit.
        editor.editorCamera = Camera("EditorCamera", 0, true);
        editor.editorCamera.gameObject.AddComponent<Light>();
        // The object camera sits at x = 1000 over the palette's object list. It is built disabled,
        // because Camera enables only the main camera.
        editor.objectCamera = Camera("ObjectCamera", 1000, false);
        editor.grid = Kit.Obj("Grid");
        editor.selectGizmo = Kit.Obj("SelectGizmo");
        editor.arrowGizmo = Kit.Obj("ArrowGizmo");

        GameObject levelObject = Kit.Obj("Level");
        EditorLevel level = levelObject.AddComponent<EditorLevel>();
        editor.level = level;
        level.level = Kit.Obj("LevelObjects", levelObject.transform);
        level.level.tag = "ObjectList";
        // Six template materials, named Template0 through Template5.
        level.templateMaterials = new Material[6];
        for (int i = 0; i < 6; i++) level.templateMaterials[i] = new Material("Template" + i);
        // The palette root is created with x = 1000, which puts it under the object camera built
        // above.
        level.objectList = Kit.Obj("ObjectList", levelObject.transform, 1000, 0, 0);
        level.objectList.tag = "ObjectList";
        // Each category list is tagged ObjectList, the same as its parent and the level's object
        // root.
        Transform floors = List(level.objectList, "Floors"), walls = List(level.objectList, "Walls");
        Transform items = List(level.objectList, "Items"), enemies = List(level.objectList, "Enemies");
        // Floor entry: thickness 0.25 on the Floor layer. Its collider is shifted down by 0.125
        // and its height is 0.25.
        Palette(floors, "Floor", 0, new Vector3(5, 0.25f, 5), "Floor", "Untagged", true);
        Palette(walls, "Wall", 0, new Vector3(5, 3, 1), "Default", "Wall", false);
        // PlayerStart (x = -5) and Chest (x = 5) share the Items list, so they are offset to keep
        // apart.
        Palette(items, "PlayerStart", -5, new Vector3(1, 2, 1), "Default", "Untagged", false);
        Palette(items, "Chest", 5, new Vector3(1, 1, 1), "Default", "Untagged", false);
        Palette(enemies, "Skeleton", 0, new Vector3(1, 2, 1), "Default", "Enemy", false);

        GameObject canvas = Kit.Obj("Canvas");
        Kit.Obj("TextInfo", canvas.transform).AddComponent<Text>();
        GameObject dialogObject = Kit.Obj("FileDialog");
        EditorFileDialog dialog = dialogObject.AddComponent<EditorFileDialog>();
        editor.fileDialog = dialog;
        dialog.fileFilter = "*.lvl";
        dialog.fileName = string.Empty;
        dialog.filePath = string.Empty;
        dialog.uiDialog = Kit.Obj("Dialog", canvas.transform);
        dialog.uiTile = Kit.Obj("DialogTitle", dialog.uiDialog.transform).AddComponent<Text>();
        dialog.uiFileList = Kit.Obj("FileList", dialog.uiDialog.transform);
        GameObject entry = Kit.Obj("FileEntry", dialog.uiFileList.transform);
        entry.AddComponent<Button>();
        Kit.Obj("FileEntryText", entry.transform).AddComponent<Text>();
        dialog.uiFile = Kit.Obj("FileName", dialog.uiDialog.transform).AddComponent<InputField>();
        Button ok = Kit.Obj("OK", dialog.uiDialog.transform).AddComponent<Button>();
        ok.gameObject.AddComponent<Text>().text = "OK";
        // OK passes true to DialogClose and Cancel passes false.
        ok.onClick.AddListener(() => dialog.DialogClose(true));
        Button cancel = Kit.Obj("Cancel", dialog.uiDialog.transform).AddComponent<Button>();
        cancel.gameObject.AddComponent<Text>().text = "Cancel";
        cancel.onClick.AddListener(() => dialog.DialogClose(false));
        // The dialog is hidden only after all of its children are built under it.
        dialog.uiDialog.SetActive(false);
        Kit.Obj("EventSystem").AddComponent<EventSystem>();
    }

    static Camera Camera(string name, float x, bool main)
    {
        // Every camera sits 50 units up at the given x. The 90° turn about X points it straight
        // down.
        GameObject go = Kit.Obj(name, null, x, 50, 0);
        go.transform.rotation = Quaternion.Euler(90, 0, 0);
        // Only the main camera gets the MainCamera tag and starts enabled.
        if (main) go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        camera.orthographicSize = 20;
        camera.enabled = main;
        return camera;
    }

    static Transform List(GameObject objectList, string name)
    {
        GameObject list = Kit.Obj(name, objectList.transform);
        list.tag = "ObjectList";
        return list.transform;
    }

    // An object stands on its height: a floor's origin is its top, so its height is its thickness;
    // another object's origin is its centre, half its size above what it stands on.
    static void Palette(Transform list, string name, float x, Vector3 size, string layer, string tag, bool floor)
    {
        // Both the layer and the tag come from the caller: floors go on Floor, and walls and
        // enemies also get the Wall or Enemy tag.
        GameObject go = Kit.Block(name, list, new Vector3(x, 0, 0), size, layer, tag);
        // A floor's collider is moved down by half its thickness, so the collider's top meets the
        // origin. For example, 0.25 thick gives a centre of (0, -0.125, 0).
        if (floor) go.GetComponent<BoxCollider>().center = new Vector3(0, -size.y / 2, 0);
        EditorObject eo = go.AddComponent<EditorObject>();
        eo.floor = floor;
        // Worked heights: a floor 0.25 thick gives 0.25; a wall 3 tall gives 1.5; PlayerStart 2
        // tall gives 1; a Chest 1 tall gives 0.5.
        eo.height = floor ? size.y : size.y / 2;
    }
}
