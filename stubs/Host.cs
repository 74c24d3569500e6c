// Stand-in for the Unity player's side: the API a program (the example, the tests) uses to run scripts without Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Drives the Unity stand-in. All of its state is static; Reset empties it for a fresh scene.
    /// <list type="bullet">
    /// <item>Reset(): empties the scene, time (timeScale 1), input, layers, prefab registry, PlayerPrefs, gizmo log, errors; reseeds Random.</item>
    /// <item>BeginLoad()/EndLoad(): between them AddComponent/Instantiate/SetActive send no Awake/OnEnable; EndLoad sends them to
    ///   every live object in creation order, as a scene load does. Build the scene and prefabs between them.</item>
    /// <item>Step(frames): runs frames of 0.02 s: Start (first frame of a behaviour), FixedUpdate, physics step, Update,
    ///   coroutines, Invoke timers, LateUpdate, then pending Destroy. Frame is the number of frames run.</item>
    /// <item>SetKey(key, held), SetMouse(pixels): input (the mouse button is KeyCode.Mouse0). Screen.width/height: 1920x1080.</item>
    /// <item>RegisterPrefab(path, template): the template leaves the scene (no messages, physics or casts) and Resources.Load(path)
    ///   returns it; Instantiate copies it into the scene.</item>
    /// <item>PointerDown/PointerUp/PointerEnter/PointerExit/Drag/Click(ui[, screenPos[, delta]]): pointer events to the handlers of
    ///   the first object from ui up its parents that has them, at ui's position unless given. PointerUp after a PointerDown on
    ///   the same object also clicks it.</item>
    /// <item>DrawGizmos(): calls OnDrawGizmos on every live enabled behaviour and returns what was drawn (world space).</item>
    /// <item>ResourcesFolder: where Resources.Load finds text files. Errors: exceptions thrown by scripts (logged; the frame goes on).</item>
    /// </list>
    /// </summary>
    public static class Host
    {
        static readonly string DefaultResources = AppContext.BaseDirectory + "/Resources";
        public static string ResourcesFolder = DefaultResources;
        static GameObject pressed;
        static Vector2 lastPointer;

        public static int Frame => Time.frameCount;
        public static IReadOnlyList<Exception> Errors => Scene.errors;

        public static void Reset()
        {
            Scene.Reset();
            Input.Reset();
            Physics2D.Reset();
            LayerMask.Reset();
            Resources.registry.Clear();
            PlayerPrefs.prefs.Clear();
            Gizmos.drawn.Clear();
            Random.rng = new System.Random(1);
            Screen.width = 1920;
            Screen.height = 1080;
            ResourcesFolder = DefaultResources;
            pressed = null;
        }

        public static void BeginLoad() => Scene.loading = true;
        public static void EndLoad() => Scene.EndLoad();

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Scene.Frame();
        }

        public static void SetKey(KeyCode key, bool held) => Input.Set(key, held);
        public static void SetMouse(Vector3 pixels) => Input.mousePosition = pixels;

        public static void RegisterPrefab(string path, GameObject template)
        {
            Scene.ChangeTree(template, () => template.template = true);
            Resources.registry[path] = template;
        }

        static void Send<T>(GameObject ui, Vector2? at, Vector2 delta, Action<T, PointerEventData> call)
        {
            var e = new PointerEventData { position = at ?? (Vector2)ui.transform.position, delta = delta };
            lastPointer = e.position;
            for (Transform t = ui.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.comps.OfType<T>().Where(h => !(h is Behaviour b) || b.enabled && b.go.Live).ToList();
                foreach (T h in handlers)
                {
                    try { call(h, e); }
                    catch (Exception ex) { Debug.LogException(ex); }
                }
                if (handlers.Count > 0) return;
            }
        }

        public static void PointerDown(GameObject ui, Vector2? screenPos = null)
        {
            pressed = ui;
            Send<IPointerDownHandler>(ui, screenPos, Vector2.zero, (h, e) => h.OnPointerDown(e));
        }

        public static void PointerUp(GameObject ui, Vector2? screenPos = null)
        {
            Send<IPointerUpHandler>(ui, screenPos, Vector2.zero, (h, e) => h.OnPointerUp(e));
            if (pressed == ui) Send<IPointerClickHandler>(ui, screenPos, Vector2.zero, (h, e) => h.OnPointerClick(e));
            pressed = null;
        }

        public static void PointerEnter(GameObject ui, Vector2? screenPos = null)
            => Send<IPointerEnterHandler>(ui, screenPos, Vector2.zero, (h, e) => h.OnPointerEnter(e));

        public static void PointerExit(GameObject ui, Vector2? screenPos = null)
            => Send<IPointerExitHandler>(ui, screenPos, Vector2.zero, (h, e) => h.OnPointerExit(e));

        /// <summary>Moves a pressed pointer to screenPos; delta defaults to the move since the last pointer event.</summary>
        public static void Drag(GameObject ui, Vector2 screenPos, Vector2? delta = null)
            => Send<IDragHandler>(ui, screenPos, delta ?? screenPos - lastPointer, (h, e) => h.OnDrag(e));

        public static void Click(GameObject ui)
        {
            PointerDown(ui);
            PointerUp(ui);
        }

        public static List<string> DrawGizmos()
        {
            Gizmos.drawn.Clear();
            foreach (GameObject g in Scene.objects.ToList())
                if (g.Live)
                    foreach (Behaviour b in g.comps.OfType<Behaviour>().ToList())
                        if (b.enabled && b.awoken)
                        {
                            Gizmos.matrix = Matrix4x4.identity;
                            Gizmos.color = Color.white;
                            Scene.Send(b, "OnDrawGizmos");
                        }
            return new List<string>(Gizmos.drawn);
        }
    }
}
