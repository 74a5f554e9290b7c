/*
 * A Unity level editor controller and its file dialog. Each frame Update reads keyboard and mouse
 * input and raycasts through the editor camera, or the object-list camera while the list is open,
 * to find the object under the pointer. During a drag the picked object is hidden and a clone
 * (cursorObject) is snapped to the grid and follows the pointer. On button release
 * TransformSelectedObject moves, copies, rotates or discards the object, and the fields deltaPos,
 * autoAngle, createMode, autoCopy and mouseMove carry that state across frames. Preview mode
 * writes the level to a temporary file, loads the game scene additively and reads the file back on
 * exit. EditorFileDialog fills a list with one button per file and waits until it is closed, after
 * which Update does the pending read or write.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;

[Serializable]
public class EditorControl : MonoBehaviour {
  public float cellSize;
  public LayerMask mask1;
  public LayerMask mask2;
  public EditorLevel level;
  public GameObject grid;
  public GameObject selectGizmo;
  public GameObject arrowGizmo;
  public Camera objectCamera;
  public Camera editorCamera;
  public EditorFileDialog fileDialog;
  public GameObject floor;
  /// <summary>
  /// The object picked for a drag. It stays hidden while cursorObject, its clone, stands in for it.
  /// </summary>
  public GameObject selectedObject;
  public GameObject cursorObject;
  public GameObject viewObject;
  /// <summary>
  /// Set on right-button press and checked by DeleteSelectedObject, so an object is destroyed only
  /// if the release lands on the same selection.
  /// </summary>
  [NonSerialized] internal GameObject deletedObject;
  [NonSerialized] internal Vector3 startWorldPos;
  [NonSerialized] internal Vector3 endWorldPos;
  [NonSerialized] internal Vector3 curWorldPos;
  [NonSerialized] internal bool mouseMove;
  [NonSerialized] internal bool isSelect;
  [NonSerialized] internal float zoom;
  [NonSerialized] internal float orthoSize;
  [NonSerialized] internal Text TextInfo;
  [NonSerialized] internal Transform playerStart;
  [NonSerialized] internal bool guiEnabled;
  [NonSerialized] internal bool needOpenFile;
  [NonSerialized] internal bool needSaveFile;
  /// <summary>
  /// Last automatic yaw chosen by AngleByPos. MoveCursorObject re-rotates the clone only when a new
  /// angle differs from it.
  /// </summary>
  [NonSerialized] internal float autoAngle;
  [NonSerialized] internal bool createMode;
  [NonSerialized] internal bool rotateMode;
  [NonSerialized] internal bool previewMode;
  [NonSerialized] internal bool autoCopy;
  /// <summary>
  /// Offset in x and z from the grabbed object's pivot to the click point, so the object keeps its
  /// grab point while dragged.
  /// </summary>
  [NonSerialized] internal Vector3 deltaPos;
  [NonSerialized] internal GameObject canvas;

  public EditorControl() {
    cellSize = 5.0F;
    // orthoSize is replaced in Start by the main camera's actual size.
    zoom = 1.0F; orthoSize = 20.0F;
  }

  public virtual void ToggleEditorLight() {
    Light theLight = (Light)editorCamera.gameObject.GetComponent(typeof(Light));
    if (theLight != null) theLight.enabled = !theLight.enabled;
  }

  public virtual void SetGUIEnabled(bool enable) {
  }

  /// <summary>
  /// Activates only the child whose name equals name, and the list itself only if such a child
  /// exists. An empty name hides every child, the list and the object camera.
  /// </summary>
  public virtual void ShowObjectList(String name) {
    GameObject child = null;

    if (level.objectList != null) {
      level.objectList.SetActive(false);
      // Enable Child
      for (int i = 0; i < level.objectList.transform.childCount; i++) {
        child = level.objectList.transform.GetChild(i).gameObject;
        child.SetActive(child.name == name);
        // activeSelf reads the child's own flag, so it is true here even though the parent list
        // was just deactivated.
        if (child.activeSelf)
          level.objectList.SetActive(true);
      }
    }

    // Маленькая камера для выбора объектов.
    if (objectCamera != null) objectCamera.enabled = name != String.Empty;
    SetGUIEnabled(true);
  }

  /// <summary>
  /// A null obj hides both gizmos. An object with no collider in its children leaves them as they
  /// were.
  /// </summary>
  internal virtual void ShowObjectGizmo(GameObject obj) {
    Collider collider = null; String text = null;

    if (!obj) {
      selectGizmo.SetActive(false);
      arrowGizmo.SetActive(false);
    } else {
      collider = (Collider)obj.GetComponentInChildren(typeof(Collider));

      // Рисование маркера объекта
      if (collider != null) {
        selectGizmo.transform.position = new Vector3(collider.bounds.center.x,
            collider.bounds.max.y,
            collider.bounds.center.z);
        // Horizontal scale is 2.03 times the extents, slightly wider than the full bounds width of
        // 2 times the extents, so the box encloses the object.
        selectGizmo.transform.localScale = new Vector3(2.03f * collider.bounds.extents.x,
            4 * collider.bounds.extents.y,
            2.03f * collider.bounds.extents.z);
        selectGizmo.SetActive(true);

        arrowGizmo.transform.position = obj.transform.position;

        // Установка стрелок поворота на высоту, где находиться камера
        float camY = Camera.main.transform.position.y - 1;
        // The arrows sit one unit below the main camera's height, whatever the object's height.
        arrowGizmo.transform.position = new Vector3(arrowGizmo.transform.position.x, camY, arrowGizmo.transform.position.z);

        arrowGizmo.transform.eulerAngles = new Vector3(0, collider.gameObject.transform.eulerAngles.y, 0);

        arrowGizmo.SetActive(rotateMode);
      }
    }
  }

  internal virtual Vector3 ScreenToWorldPos(float sx, float sy) {
    return Camera.main.ScreenToWorldPoint(new Vector3(sx, sy, 0));
  }

  /// <summary>
  /// Snaps x and z to the nearest multiple of cellSize and drops y to 0. With cellSize 5, x 7.4
  /// gives 5 and x 7.6 gives 10. Mathf.Round sends halves to the even number, so 12.5 gives 10.
  /// </summary>
  internal virtual Vector3 AlignPosToGrid(Vector3 pos) {
    float x = Mathf.Round(pos.x / cellSize) * cellSize;
    float z = Mathf.Round(pos.z / cellSize) * cellSize;

    return new Vector3(x, 0, z);
  }

  internal virtual Vector3 ScreenToGridPos(float sx, float sy) {
    return AlignPosToGrid(ScreenToWorldPos(sx, sy));
  }

  // Высчитывает автоповорот объекта
  internal virtual float AngleByPos(Vector3 pos) {
    // Finds the nearest 5-unit cell centre and turns toward the edge the point is nearest.
    // cellSize is swapped to 5 and restored so the object's own cell size does not matter.
    // Example: pos (8,0,9.5) has centre (10,0,10), so dx is 2 and dz is 0.5. The x branch applies,
    // and centre.x minus pos.x is positive, which gives 270.
    Vector3 center = default(Vector3);
    // Модификация, чтобы не использовать переменную cellsize
    float tmpCellSize = this.cellSize; this.cellSize = 5.0F;
    center = AlignPosToGrid(pos); this.cellSize = tmpCellSize;
    return Mathf.Abs(center.x - pos.x) <= Mathf.Abs(center.z - pos.z) ?
        (center.z - pos.z <= 0 ? 0 :180F) :
        (center.x - pos.x <= 0 ? 90F : 270F);
  }

  /// <summary>
  /// Re-selecting the current object or its clone only hides the gizmo. Otherwise the old selection
  /// is made visible again, its clone is destroyed, and the new object is hidden and cloned. The
  /// object must carry an EditorObject component, whose cellSize stays in effect after deselection.
  /// </summary>
  internal virtual void SelectObject(GameObject obj) {
    ShowObjectGizmo(null);

    if (obj != selectedObject && obj != cursorObject) {
      if (selectedObject != null) {
        selectedObject.SetActive(true);
        selectedObject = null;
      }

      if (cursorObject != null) {
        Destroy(cursorObject);
        cursorObject = null;
      }

      if (obj != null) {
        selectedObject = obj;
        selectedObject.SetActive(false);
        cursorObject = level.CloneObject(selectedObject);
        cellSize = ((EditorObject)selectedObject.GetComponent(typeof(EditorObject))).cellSize;

        ShowObjectGizmo(cursorObject);
      }
    }
  }

  /// <summary>
  /// Rays reach 500 units. A hit child is walked up to its root, or to the direct child of an
  /// object tagged ObjectList, so whole templates or level objects are returned.
  /// </summary>
  internal virtual GameObject GetObjectFromCameraMask(Camera camera, LayerMask mask, float scrX, float scrY) {
    RaycastHit hit = default(RaycastHit);
    GameObject obj = null;
    Ray ray = camera.ScreenPointToRay(
        new Vector3(scrX, scrY, 0));
    float raylen = 500.0F;

    if (Physics.Raycast(ray, out hit, raylen, mask))
      obj = hit.collider.gameObject;

    if (obj != null)
      while (obj.transform.parent != null &&
          obj.transform.parent.gameObject.tag != "ObjectList")
        obj = obj.transform.parent.gameObject;

    return obj;
  }

  internal virtual GameObject GetObjectFromCamera(Camera camera, float scrX, float scrY) {
    // Objects on mask1 take priority. mask2 is tried only when mask1 hits nothing.
    GameObject obj = GetObjectFromCameraMask(camera, mask1, scrX, scrY);

    if (obj == null)
      obj = GetObjectFromCameraMask(camera, mask2, scrX, scrY);

    return obj;
  }

  internal virtual void ViewObjectByScreenPos(float scrX, float scrY) {
    if (objectCamera.enabled)
      viewObject = GetObjectFromCamera(objectCamera, scrX, scrY);
    else
      viewObject = GetObjectFromCamera(editorCamera, scrX, scrY);
  }

  internal virtual void SelectObjectByScreenPos(float scrX, float scrY) {
    GameObject obj = GetObjectFromCamera(editorCamera, scrX, scrY);
    Vector3 scrPos = ScreenToWorldPos(scrX, scrY);

    // Введение смещения
    if (obj == null)
      deltaPos = Vector3.zero;
    else{
      // y of deltaPos is never set here, and only x and z are used later.
      deltaPos.x = scrPos.x - obj.transform.position.x;
      deltaPos.z = scrPos.z - obj.transform.position.z;
    }

    SelectObject(obj);
    // Seeding autoAngle from the click point means the first drag frame does not rotate the clone
    // unless the pointer enters another edge sector.
    autoAngle = AngleByPos(Camera.main.ScreenToWorldPoint(
          new Vector3(scrX, scrY, 0)));
  }

  /// <summary>
  /// Clones the template under the pointer in the list, resets its rotation and lifts it to its
  /// height. SelectObject then hides that new copy and makes a second clone to drag. If placement
  /// fails, the copy is deleted because createMode is set.
  /// </summary>
  internal virtual void SelectObjectFromList(float scrX, float scrY) {
    GameObject obj = null; EditorObject theobj = null;

    obj = GetObjectFromCamera(objectCamera, scrX, scrY);

    if (obj != null) {
      obj = level.CloneObject(obj);
      obj.transform.rotation = Quaternion.identity;
      theobj = (EditorObject)obj.GetComponent(typeof(EditorObject));

      if (theobj != null)
        obj.transform.position = new Vector3(0, theobj.height, 0);

      SelectObject(obj);
    }
  }

  internal virtual void PlaceObjectOnFloor(float scrX, float scrY, GameObject obj) {
    EditorObject theFloor = null; EditorObject theobj = null;
    // The hit floor is stored in the floor field as a side effect.
    floor = GetObjectFromCameraMask(editorCamera, LayerMask.GetMask("Floor"), scrX, scrY);

    if (floor != null && obj != null) {
      theFloor = (EditorObject)floor.GetComponent(typeof(EditorObject));
      theobj = (EditorObject)obj.GetComponent(typeof(EditorObject));

      // установка высоты обьекта
      if (theobj != null && !theobj.floor && theFloor != null && theFloor.floor) {
        // Stacks non-floor objects on a floor: an object of height 1 over a floor of height 0.5
        // gets y 1.5. Without a floor hit, y is left unchanged.
        Vector3 objPos = obj.transform.position;
        objPos.y = theobj.height + theFloor.height;
        obj.transform.position = objPos;
      }
    }
  }

  internal virtual void MoveCursorObject(float sx, float sy, bool auto) {
    Vector3 pos = default(Vector3); float angle = default(float);

    if (cursorObject != null) {
      // Example with cellSize 5 and deltaPos.x 2: pointer x 11 snaps to 10, the offset gives 8,
      // and the second snap gives 10 again.
      pos = ScreenToGridPos(sx, sy);        // Курсор в сетку

      // Смещение
      pos.x -= deltaPos.x;
      pos.z -= deltaPos.z;

      pos = AlignPosToGrid(pos);          // Позиция объекта на сетке
      Vector3 cursorPos = cursorObject.transform.position;
      cursorPos.x = pos.x;
      cursorObject.transform.position = cursorPos;
      cursorPos = cursorObject.transform.position;
      cursorPos.z = pos.z;
      cursorObject.transform.position = cursorPos;

      // Without auto rotation the clone keeps the original's rotation. With it, the yaw changes
      // only when the computed sector changes, leaving any 90-degree turn made meanwhile in place.
      if (!auto)
        cursorObject.transform.rotation = selectedObject.transform.rotation;
      else {
        angle = AngleByPos(Camera.main.ScreenToWorldPoint(new Vector3(sx, sy, 0)));
        if (autoAngle != angle) { autoAngle = angle;
          Vector3 euler = cursorObject.transform.localEulerAngles;
          euler.y = angle;
          cursorObject.transform.localEulerAngles = euler;
        }
      }

      PlaceObjectOnFloor(sx, sy, cursorObject);
      this.ShowObjectGizmo(cursorObject);
    }
  }

  internal virtual void TransformSelectedObject(bool copy, bool rot) {
    Quaternion rot1 = default(Quaternion);
    Quaternion rot2 = default(Quaternion);
    Vector3 pos1 = default(Vector3);
    Vector3 pos2 = default(Vector3);

    if (this.selectedObject == null)
      return;

    // Both positions are grid-snapped before comparing, so a drag that ends in the same cell
    // counts as unmoved.
    rot1 = this.selectedObject.transform.rotation;
    rot2 = this.cursorObject.transform.rotation;
    pos1 = AlignPosToGrid(this.selectedObject.transform.position);
    pos2 = AlignPosToGrid(this.cursorObject.transform.position);

    // Делает поворот, если объект остался на месте
    if (rot && rot1 == rot2 && pos1 == pos2) {
      // A click with no move or turn, in rotate mode, rotates by 90 degrees about the up axis.
      cursorObject.transform.rotation = selectedObject.transform.rotation;
      cursorObject.transform.Rotate(Vector3.up * 90.0F);
      rot2 = this.cursorObject.transform.rotation;
    }

    // A copy leaves the original in place and adds a clone at the cursor. A move applies the
    // cursor's transform to the original.
    if (this.level.CanPlaceObject(this.cursorObject))
      // Клонируем объект
      if (copy)
        this.level.CloneObject(this.cursorObject);
      else {
        this.selectedObject.transform.position = this.cursorObject.transform.position;
        this.selectedObject.transform.rotation = this.cursorObject.transform.rotation;
      }

    // otherwise delete object
    else if (this.createMode) {
      // Only a newly created object is discarded when it cannot be placed. An existing object
      // keeps its old place and becomes visible again when Update deselects it.
      this.deletedObject = this.selectedObject;
      this.DeleteSelectedObject();
    }
  }

  internal virtual void DeleteSelectedObject() {
    // Right-button press stores the selection, and the release re-selects under the pointer.
    // Releasing over the same object or its clone leaves the selection unchanged, so it is
    // destroyed. Releasing over another object changes the selection and nothing is destroyed.
    if (deletedObject != null && deletedObject == selectedObject)
      Destroy(deletedObject);

    deletedObject = null;
    SelectObject(null);
  }

  internal virtual void CameraZoom(float delta) {
    // Отдаление
    if (delta < 0) {
      // Zoom changes by 10 percent per step within 0.2 to 4. From 1 it goes to 1.1 and then 1.21.
      // With a base size of 20, the orthographic size stays between 4 and 80.
      zoom += 0.1F * zoom;
      if (zoom > 4.0F)
        zoom = 4.0F;
      Camera.main.orthographicSize = orthoSize * zoom;
    } else if (delta > 0) {
      zoom -= 0.1F * zoom;
      if (zoom < 0.2F)
        zoom = 0.2F;
      Camera.main.orthographicSize = orthoSize * zoom;
    }
  }

  internal virtual void CameraMove(float deltaX, float deltaY) {
    Transform camTransform = Camera.main.gameObject.transform;
    // Moves in the camera's local axes against the mouse motion, scaled by zoom so panning speed
    // follows the visible area.
    camTransform.Translate(new Vector3(-deltaX * zoom, -deltaY * zoom, 0));
  }

  public virtual GameObject GetGameLevel() {
    // The static flag is set before reading the temporary file written by SetPreviewMode.
    EditorLevel.createGameLevel = true;
    // Загружает игровой уровень из тмп файла
    level.ReadFromFile("test.tmp");

    return level.level;
  }

  internal virtual void SetPreviewMode(bool preview) {
    GameObject obj = level.FindObject("PlayerStart");

    // Если нет точки старта то предпросмотр не можем
    if (obj == null)
      return;

    if (preview) {    //Если предпросмотр
      // On entry the level is saved to test.tmp before the game scene loads, so leaving preview
      // can restore the editor state from it.
      playerStart = level.FindObject("PlayerStart").transform;

      ShowObjectGizmo(null);

      level.WriteToFile("test.tmp");
      SceneManager.LoadScene("GameManager", LoadSceneMode.Additive);
    } else {
      // On exit the game objects are removed and the level is reloaded from test.tmp with
      // createGameLevel off. The player start is then shown again.
      EditorLevel.ignoreEnemies = false;
      DestroyImmediate(GameObject.Find("GameManager"));
      SceneManager.UnloadSceneAsync("GameManager");
      EditorLevel.createGameLevel = false;
      level.ReadFromFile("test.tmp");
      Cursor.visible = true;
      Cursor.lockState = CursorLockMode.Locked;
      Cursor.lockState = CursorLockMode.None;

      if (playerStart != null) {
        playerStart.gameObject.SetActive(true);
        playerStart = null;
      }
    }

    // The editor camera, grid and canvas are turned off during preview and back on afterwards.
    editorCamera.gameObject.SetActive(!preview);
    grid.SetActive(!preview);
    canvas.SetActive(!preview);
    previewMode = preview;
  }

  /// <summary>
  /// Works on copies of the level's path and name. The name is written back only when the dialog
  /// was confirmed.
  /// </summary>
  internal virtual IEnumerator ShowFileDialog(String title) {
    guiEnabled = true;
    fileDialog.filePath = level.filePath;
    fileDialog.fileName = level.fileName;
    yield return StartCoroutine(fileDialog.DialogExecute(title));

    if (fileDialog.result)
      level.fileName = fileDialog.fileName;

    guiEnabled = false;
  }

  public virtual void OnEditorExit() {
    Application.Quit();
  }

  public virtual void OnNewFile() {
    level.ClearLevel();
    // OnSaveFile tests the dialog's name, so clearing it sends the next save through Save As.
    fileDialog.fileName = String.Empty;
  }

  public virtual void OnOpenFile()
  {
      // Update checks needOpenFile before needSaveFile once the dialog reports a result.
      needOpenFile = true;
      StartCoroutine(ShowFileDialog("Открыть Файл"));
  }

  public virtual void OnSaveFile()
  {
      if (fileDialog.fileName == String.Empty)
          OnSaveAsFile();
      else
          level.WriteToFile(level.fileName);
  }

  public virtual void OnSaveAsFile()
  {
      // needOpenFile is cleared so the pending action is a write, not a read.
      needSaveFile = true; needOpenFile = false;
      StartCoroutine(ShowFileDialog("Сохранить Файл"));
  }

  public virtual void Awake() {
    // The editor object survives scene loads, including the additive load of the game scene in
    // preview.
    DontDestroyOnLoad(gameObject);
    level.objectList.SetActive(false);
  }

  public virtual void Start() {
    // The scene camera's starting size becomes the base that zoom multiplies.
    orthoSize = Camera.main.orthographicSize;

    TextInfo = (Text)GameObject.Find("TextInfo").GetComponent(typeof(Text));
    canvas = GameObject.Find("Canvas");

    selectedObject = null;
    cursorObject = null;
    deletedObject = null;
  }

  public virtual void OnGUI() {
    String text = null; EditorObject obj = null; Vector3 toInfo = default(Vector3);

    // The hover gizmo shows only when no clone is being dragged and the object is not a floor.
    if (viewObject != null && !previewMode) {
      text = viewObject.name;
      toInfo = viewObject.transform.position;
      obj = (EditorObject)viewObject.GetComponent(typeof(EditorObject));

      if (cursorObject == null &&
          obj != null && !obj.floor)
        ShowObjectGizmo(viewObject);
    } else
      ShowObjectGizmo(null);

    if (objectCamera.enabled)
      TextInfo.text = text;
    else {
      // With nothing hovered, the pointer's world position is shown rounded to two decimals:
      // 12.3456 becomes 12.35. The label Y shows the z coordinate.
      if (viewObject == null) {
        toInfo = editorCamera.ScreenToWorldPoint(Input.mousePosition);
        toInfo.x = Mathf.Round(toInfo.x * 100.0F) / 100.0F;
        toInfo.z = Mathf.Round(toInfo.z * 100.0F) / 100.0F;
      }

      TextInfo.text = " X: " + toInfo.x + "  Y: " + toInfo.z + " " + text;
    }
  }

  public virtual void TemplateInput(bool wallOnly) {
    int index = -1;

    // фильтруем числа от 0 до 5
    if (Input.GetKeyUp("0")) index = 0;
    else if (Input.GetKeyUp("1")) index = 1;
    // The checks for 2 to 5 are not chained, so if several digit keys are released in one frame
    // the highest wins.
    if (Input.GetKeyUp("2")) index = 2;
    if (Input.GetKeyUp("3")) index = 3;
    if (Input.GetKeyUp("4")) index = 4;
    if (Input.GetKeyUp("5")) index = 5;
    if (index < 0)
      return;

    // With Shift held the digit picks the wall template, otherwise the level template. Textures
    // are then replaced.
    if (wallOnly)
      level.wallTemplateIndex = index;
    else
      level.levelTemplateIndex = index;

    level.ReplaceTextures();
  }

  public virtual void Update() {
    bool ctrlKey = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
    bool shiftKey = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
    bool altKey = Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);
    bool copyKey = default(bool);

    // Return toggles preview, and holding Ctrl sets ignoreEnemies. All other input is skipped
    // while previewing.
    if (Input.GetKeyUp("return")) {
      EditorLevel.ignoreEnemies = ctrlKey;
      SetPreviewMode(!previewMode);
    } else {
      if (previewMode)
        return;

      if (Input.GetKeyUp("l"))
        ToggleEditorLight();

      // An open object list means the next left click picks a template to create.
      if (level.objectList.activeSelf)
        createMode = true;

      guiEnabled = EventSystem.current.IsPointerOverGameObject();
      if (createMode || guiEnabled) {
        autoCopy = false;
        copyKey = false;
        rotateMode = false;
      } else {
        // Auto-copy forces both copy and rotate behaviour until creation starts or the pointer is
        // over the UI.
        copyKey = shiftKey || autoCopy;
        rotateMode = ctrlKey || autoCopy;
      }

      // Over the UI the selection is dropped. After a confirmed dialog the pending read or write
      // runs once and the flags are reset.
      if (guiEnabled)
        SelectObject(null);
      else if (fileDialog.result) {
        if (needOpenFile)
          level.ReadFromFile(level.fileName);
        else if (needSaveFile)
          level.WriteToFile(level.fileName);

        needOpenFile = false; needSaveFile = false;
        fileDialog.result = false; SelectObject(null);
        mouseMove = false;
      } else {
        // The else-if chain handles at most one pointer action per frame, and middle-button
        // panning takes precedence.
        TemplateInput(shiftKey);

        // Зум
        CameraZoom(Input.GetAxis("Mouse ScrollWheel"));

        // Показывает обьекты
        ViewObjectByScreenPos(Input.mousePosition.x, Input.mousePosition.y);

        // Перемещение камеры по сцене
        if (Input.GetButton("Fire3"))
          CameraMove(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));

        // При клике ЛКМ по кнопке создания обьекта
        else if (Input.GetMouseButtonDown(0)) {
          // In auto-copy a press does not re-select, so the clone kept from the last release is
          // stamped again.
          if (createMode) {
            // Выбор обьекта
            SelectObjectFromList(Input.mousePosition.x, Input.mousePosition.y);
            ShowObjectList(String.Empty);
          } else if (!autoCopy)
            // Перемещение обьекта
            SelectObjectByScreenPos(Input.mousePosition.x, Input.mousePosition.y);

          mouseMove = true;
        }

        // При отжатии ЛКМ
        else if (Input.GetMouseButtonUp(0)) {
          // Alt on release toggles auto-copy instead of committing. While auto-copy is on, the
          // selection is kept for the next click.
          if (altKey)
            autoCopy = !autoCopy; // Переключение автокопирования
          else
            TransformSelectedObject(!createMode && copyKey, rotateMode);

          if (!autoCopy) {
            SelectObject(null);
            mouseMove = false;
          }

          createMode = false;
        } else if (mouseMove && selectedObject != null) {
          MoveCursorObject(Input.mousePosition.x, Input.mousePosition.y, rotateMode);
          // During a drag the original is visible only when copying, showing that it stays in
          // place.
          selectedObject.SetActive(!createMode && copyKey);
        }

        // Селекция обьекта
        // При клике ПКМ
        else if (Input.GetMouseButtonDown(1)) {
          // The right-button press only marks the object. The deletion happens on release.
          SelectObjectByScreenPos(Input.mousePosition.x, Input.mousePosition.y);
          deletedObject = selectedObject;
        }

        // При отжатии ПКМ удалить обьект
        else if (Input.GetMouseButtonUp(1)) {
          SelectObjectByScreenPos(Input.mousePosition.x, Input.mousePosition.y);
          DeleteSelectedObject();
        }
      }
    }
  }
}

[Serializable]
public class EditorFileDialog : MonoBehaviour {
  public String fileName;
  public String filePath;
  public String fileFilter;

  public GameObject uiDialog;
  public Text uiTile;
  public GameObject uiFileList;
  public InputField uiFile;

  public bool result;

  public EditorFileDialog() {
    fileFilter = String.Empty;
  }

  internal virtual UnityAction SetFileName(String fn) {
    // The lambda captures fn, so each button writes its own file name into the input field.
    return () => { uiFile.text = fn; };
  }

  public virtual IEnumerator DialogExecute(String title) {
    // Lists files matching fileFilter in filePath. Children from the last down to index 1 are
    // destroyed, which keeps the prototype at index 0.
    String[] files = Directory.GetFiles(filePath, fileFilter);
    int childCount = uiFileList.transform.childCount;
    GameObject proto = uiFileList.transform.GetChild(0).gameObject;
    GameObject fileItem = null;
    Text fileText = null;

    uiTile.text = title;
    uiFile.text = fileName;

    // delete all dynamic created child
    for (int i = childCount - 1; i > 0; i--)
      Destroy(uiFileList.transform.GetChild(i).gameObject);

    uiDialog.SetActive(true);

    for (int i = 0; i < files.Length; i++) {
      fileItem = Instantiate(proto);
      // Copies are parented next to the prototype, inside the file list.
      fileItem.transform.SetParent(proto.transform.parent);
      fileItem.name = proto.name;
      fileItem.SetActive(true);

      fileText = (Text)fileItem.GetComponentInChildren(typeof(Text));
      fileText.text = Path.GetFileName(files[i]);

      ((Button)fileItem.GetComponent(typeof(Button))).onClick.AddListener(SetFileName(fileText.text));
    }

    // Waits until DialogClose hides the dialog. Only a confirmed close copies the typed name into
    // fileName.
    while (uiDialog.activeSelf)
      yield return null;

    if (result)
      fileName = uiFile.text;
  }

  public virtual void DialogClose(bool r) {
    // result is set before hiding, so the waiting loop sees it when it resumes. It stays true
    // until EditorControl.Update clears it.
    result = r;
    uiDialog.SetActive(false);
  }

  public virtual void Start() {
    // Prototype is invisible
    uiFileList.transform.GetChild(0).gameObject.SetActive(false);
  }
}
