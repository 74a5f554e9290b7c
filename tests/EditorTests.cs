// Jobs 17 to 19: editing a level, its files and its preview, from the editor scene. A world unit
// is 18 pixels and the screen centre (640, 360) is the origin.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorTests
{
    static EditorControl Editor { get { return Scene.Find<EditorControl>(); } }
    static EditorLevel Level { get { return Editor.level; } }

    static string Placed()
    {
        // Lists the level root's active children in order, each as name@x,y,z,yaw. An object taken
        // up for moving is inactive, so it is left out.
        return string.Join(" ", Enumerable.Range(0, Level.level.transform.childCount).Select(i => Level.level.transform.GetChild(i))
            .Where(t => t.gameObject.activeSelf).Select(t => t.name + "@" + t.position.x + "," + t.position.y + "," + t.position.z + "," + t.eulerAngles.y));
    }

    // Picks an object from a list of the palette (at the screen centre unless given) and drops it
    // at a screen position.
    static void Place(string list, int x, int y, int fromX = 640)
    {
        // The drop point maps to the world at 18 pixels a unit from the centre and then snaps to
        // the grid. For example, 730 is 90 pixels right of the centre, which is 5 units.
        Scene.Input("ui ShowObjectList " + list, "down " + fromX + " 360", "mouse " + x + " " + y, "up " + x + " " + y);
    }

    [Fact]
    public void ObjectsArePickedPlacedMovedCopiedRotatedAndDeletedOnTheGrid()
    {
        Scene.Start("editor");
        Scene.Input("ui ShowObjectList Walls");
        Assert.True(Editor.objectCamera.enabled);
        // Hovering the list's centre object shows its name in the info text before anything is
        // dropped.
        Scene.Input("mouse 640 360");
        Assert.Equal("Wall", Scene.Shown("TextInfo"));
        Scene.Input("up 640 360");
        // (730 − 640) / 18 = 5 gives x 5. The wall's offset of 5 pixels right and 2 down is under
        // a third of a unit, so it snaps to 0. The expected heights are 0.25 for a floor and 1.5
        // for a wall on bare ground.
        Place("Floors", 730, 360);
        Place("Walls", 645, 362);
        Assert.Equal("Floor@5,0.25,0,0 Wall@0,1.5,0,0", Placed());

        // Dragging the placed wall onto the floor's cell moves it rather than copying it. On the
        // floor its expected height is 1.75, which is 1.5 + 0.25.
        Scene.Input("down 640 360", "mouse 727 365", "up 727 365");
        Assert.Equal("Floor@5,0.25,0,0 Wall@5,1.75,0,0", Placed());
        // Shift turns the drag into a copy. The original stays at x 5 and the copy lands (820 −
        // 640) / 18 = 10 units right.
        Scene.Input("hold left shift", "down 730 360", "mouse 820 360", "up 820 360", "release left shift");
        Assert.Equal("Floor@5,0.25,0,0 Wall@5,1.75,0,0 Wall@10,1.75,0,0", Placed());
        // A ctrl-click turns the object under the cursor 90 degrees about the vertical axis.
        Scene.Input("hold left ctrl", "click 820 360", "release left ctrl");
        Assert.Equal("Floor@5,0.25,0,0 Wall@5,1.75,0,0 Wall@10,1.75,0,90", Placed());
        // The trailing 1 presses the second mouse button, which deletes the object under the
        // cursor.
        Scene.Input("down 820 360 1", "up 820 360 1");
        Assert.Equal("Floor@5,0.25,0,0 Wall@5,1.75,0,0", Placed());

        // Alt-click toggles autoCopy, so a second alt-click turns it back off.
        Scene.Input("hold left alt", "click 730 360", "release left alt");
        Assert.True(Editor.autoCopy);
        Scene.Input("hold left alt", "click 730 360", "release left alt");
        Assert.False(Editor.autoCopy);

        // (700 − 640) / 18 ≈ 3.3 snaps to the cell at x 5, which is already taken, so nothing new
        // appears.
        Place("Walls", 700, 365);
        Assert.Equal("Floor@5,0.25,0,0 Wall@5,1.75,0,0", Placed());
        Scene.Input("mouse 100 100");
        // The info text converts screen to world with no snapping: (100 − 640) / 18 = −30 and (100
        // − 360) / 18 ≈ −14.44.
        Assert.Equal(" X: -30  Y: -14.44 ", Scene.Shown("TextInfo"));
        Scene.Input("axis Mouse ScrollWheel 1", "axis Mouse ScrollWheel 0");
        // The pair of axis inputs gives one scroll step and then stops, so exactly one zoom step
        // is applied.
        Assert.Equal(16.2f, Editor.editorCamera.orthographicSize, 3);
        Scene.Input("hold Fire3", "mouse 120 100", "release Fire3");
        Assert.Equal(-1.62f, Editor.editorCamera.transform.position.x, 3);
        // Key l switches off the light on the editor camera.
        Scene.Input("key l");
        Assert.False(Editor.editorCamera.GetComponent<Light>().enabled);
        // A plain number key and a shift+number key set different templates: the floor ends with
        // Template3 and the wall with Template2.
        Scene.Input("key 3", "hold left shift", "key 2", "release left shift");
        Assert.Equal("Template3", Level.FindObject("Floor").GetComponent<Renderer>().sharedMaterial.name);
        Assert.Equal("Template2", Level.FindObject("Wall").GetComponent<Renderer>().sharedMaterial.name);
    }

    [Fact]
    public void LevelsAreSavedAndOpenedThroughTheFileDialogListingTheLevelFolder()
    {
        Scene.Start("editor");
        // Saving an empty level and confirming writes no file, so the later listing holds only
        // what this test saves.
        Scene.Input("ui OnSaveFile", "uiclick OK", "wait 2");
        Assert.Empty(Directory.GetFiles(Level.filePath));
        Place("Floors", 640, 360);
        Place("Walls", 640, 360);
        // The ctrl-click turns the wall on top of the stack while the floor keeps angle 0. Key 4
        // picks template 4, which is the second number of the saved header.
        Scene.Input("hold left ctrl", "click 640 360", "release left ctrl", "key 4");
        // A file that is not a level, placed in the folder, must not appear in the open dialog's
        // list.
        File.WriteAllText(Path.Combine(Level.filePath, "notes.txt"), "not a level");
        Scene.Input("ui OnSaveFile");
        Assert.Equal("Сохранить Файл", Scene.Shown("DialogTitle"));
        Scene.Input("type hall.lvl", "uiclick OK", "wait 2");
        Assert.Null(Scene.Shown("DialogTitle"));
        string saved = File.ReadAllText(Path.Combine(Level.filePath, "hall.lvl"));
        // The file holds one header line, then one name;x;y;z;angle line per placed object in
        // child order. The wall keeps its 90-degree turn and its height on the floor.
        Assert.Equal("0;4\nFloor;0;0.25;0;0\nWall;0;1.75;0;90\n", saved);

        Scene.Input("ui OnNewFile");
        Assert.Equal(string.Empty, Placed());
        // The list opened at x 550 supplies the PlayerStart. It is dropped at (450 − 360) / 18 = 5
        // units along z, as the later saved line PlayerStart;0;1;5;0 shows.
        Place("Items", 640, 450, 550);
        Scene.Input("ui OnSaveFile", "type other.lvl", "uiclick OK", "wait 2");
        Scene.Input("ui OnOpenFile");
        // Only active FileEntry rows are read, sorted by name. notes.txt is expected to be absent.
        Assert.Equal(new[] { "hall.lvl", "other.lvl" }, EngineHost.AllObjects().Where(go => go.activeInHierarchy && go.name == "FileEntry")
            .Select(go => go.GetComponentInChildren<Text>().text).OrderBy(n => n));
        Scene.Input("uiclick hall.lvl");
        // Clicking a row puts its name, in brackets, in the file name field before the file is
        // opened.
        Assert.Equal("[hall.lvl]", Scene.Shown("FileName"));
        Scene.Input("uiclick OK", "wait 2");
        Assert.Equal("Floor@0,0.25,0,0 Wall@0,1.75,0,90", Placed());
        // Opening restores the template index from the file's header.
        Assert.Equal(4, Level.levelTemplateIndex);

        Place("Items", 640, 450, 550);
        // With a file name already set, saving writes straight to hall.lvl without showing the
        // dialog.
        Scene.Input("ui OnSaveFile", "wait 2");
        Assert.Null(Scene.Shown("DialogTitle"));
        Assert.Contains("PlayerStart;0;1;5;0", File.ReadAllText(Path.Combine(Level.filePath, "hall.lvl")));
        // Cancel closes the dialog without loading, so the open file stays hall.lvl.
        Scene.Input("ui OnOpenFile", "uiclick other.lvl", "uiclick Cancel", "wait 2");
        Assert.Equal("hall.lvl", Level.fileName);
    }

    [Fact]
    public void EnterPreviewsTheLevelInTheGameWithThePlayerAtItsStartAndEnterAgainComesBack()
    {
        Scene.Start("editor");
        // All three drops are 90 pixels from the centre, which is 5 units along z; the skeleton is
        // also 5 units right.
        Place("Floors", 640, 450);
        Place("Items", 640, 450, 550);
        Place("Enemies", 730, 450);
        Scene.Input("key return");
        Assert.NotNull(GameManager.game);
        // The player appears at the PlayerStart's position, and the marker itself is hidden while
        // the preview runs.
        Assert.Equal(new Vector3(0, 1.25f, 5), GameManager.game.player.transform.position);
        Assert.False(Level.FindObject("PlayerStart").activeSelf);
        Assert.NotNull(Level.FindObject("Skeleton"));
        Assert.False(Editor.editorCamera.gameObject.activeSelf);
        Assert.Null(Scene.Shown("TextInfo"));

        Scene.Input("key return");
        // A second return ends the preview. The game scene is gone, leaving one scene, and every
        // placed object is back where it was, with the PlayerStart active again.
        Assert.False(GameManager.game);
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.sceneCount);
        Assert.Equal("Floor@0,0.25,5,0 PlayerStart@0,1.25,5,0 Skeleton@5,1,5,0", Placed());
        Assert.True(Editor.editorCamera.gameObject.activeSelf);

        // A preview started with ctrl held is expected to run without the skeleton and with no Get
        // label shown. Ending it brings the skeleton back.
        Scene.Input("hold left ctrl", "key return", "release left ctrl");
        Assert.Null(Level.FindObject("Skeleton"));
        Assert.Null(Scene.Shown("Get"));
        Scene.Input("key return");
        Assert.NotNull(Level.FindObject("Skeleton"));
    }

    [Fact]
    public void GridAlignmentAndFacingFollowTheCellCentre()
    {
        Scene.Start("editor");
        // Here each horizontal coordinate rounds to a multiple of 5 (7.4 → 5, −8.6 → −10) and the
        // height becomes 0. With size 2, 7.4 / 2 = 3.7 rounds to 4, giving 8, and −8.6 / 2 = −4.3
        // rounds to −4, giving −8.
        Assert.Equal(new Vector3(5, 0, -10), Editor.AlignPosToGrid(new Vector3(7.4f, 3, -8.6f)));
        Editor.cellSize = 2;
        Assert.Equal(new Vector3(8, 0, -8), Editor.AlignPosToGrid(new Vector3(7.4f, 3, -8.6f)));
        // In these cases the facing follows the sign of the larger of x and z: a larger z gives 0
        // or 180, a larger x gives 90 or 270, and a tie gives 0.
        Assert.Equal(0, Editor.AngleByPos(new Vector3(1, 0, 1)));
        Assert.Equal(180, Editor.AngleByPos(new Vector3(0.5f, 0, -1)));
        Assert.Equal(90, Editor.AngleByPos(new Vector3(2, 0, 1)));
        Assert.Equal(270, Editor.AngleByPos(new Vector3(-2, 0, 1)));
        // Thirty steps each way run past both ends, so the size is expected to stop at its limits:
        // 80 zoomed out and 4 zoomed in.
        for (int i = 0; i < 30; i++) Editor.CameraZoom(-1);
        Assert.Equal(80, Editor.editorCamera.orthographicSize, 3);
        for (int i = 0; i < 30; i++) Editor.CameraZoom(1);
        Assert.Equal(4, Editor.editorCamera.orthographicSize, 3);
    }

    [Fact]
    public void SelectingKeepsTheSameSelectionAndDroppingEitherRotatesPlacesOrDeletes()
    {
        Scene.Start("editor");
        Place("Floors", 640, 360);
        GameObject floor = Level.FindObject("Floor");
        // Selecting the floor takes it up into a cursor object and hides the original. Selecting
        // the floor again, or the cursor itself, must not make a second cursor.
        Editor.SelectObject(floor);
        GameObject cursor = Editor.cursorObject;
        Editor.SelectObject(floor);
        Editor.SelectObject(cursor);
        Assert.Same(cursor, Editor.cursorObject);
        Assert.False(floor.activeSelf);

        // This call is expected to turn the held object 90 degrees.
        Editor.TransformSelectedObject(false, true);
        Assert.Equal(90, floor.transform.eulerAngles.y, 1);
        // Selecting null drops the held object back, showing it again with its new rotation.
        Editor.SelectObject(null);
        Assert.True(floor.activeSelf);

        // The cell already holds the floor, so a second floor is refused and the child count stays
        // 1. A wall stacks on the floor, but a second wall in the same cell is refused.
        Place("Floors", 640, 360);
        Assert.Equal(1, Level.level.transform.childCount);
        Place("Walls", 640, 360);
        Place("Walls", 645, 360);
        Assert.Equal("Floor@0,0.25,0,90 Wall@0,1.75,0,0", Placed());
        // A copy of the wall cannot go where the wall already stands.
        Assert.False(Level.CanPlaceObject(Object.Instantiate(Level.FindObject("Wall"))));
    }
}
