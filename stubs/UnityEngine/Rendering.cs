// Stand-in for Unity's rendering: SpriteRenderer, Sprite, Animator, Camera, Screen, Gizmos, as holders a run can read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object { }

    /// <summary>Records the state played; it has no clips, so Update changes nothing.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] public string state;
        public void Play(string stateName) => state = stateName;
        public void Update(float deltaTime) { }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    /// <summary>An orthographic camera: its view is 2 x orthographicSize high around its position.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 p = transform.position;
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(p.x + (s.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, p.y + (s.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z + s.z);
        }
    }

    /// <summary>Records what is drawn, in world space, for Host.DrawGizmos.</summary>
    public static class Gizmos
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;
        internal static readonly List<string> drawn = new List<string>();
        static string P(Vector3 v) => matrix.MultiplyPoint3x4(v).ToString();
        static string C => $"rgba({color.r:F2},{color.g:F2},{color.b:F2},{color.a:F2})";
        public static void DrawLine(Vector3 from, Vector3 to) => drawn.Add($"line {P(from)} {P(to)} {C}");
        public static void DrawSphere(Vector3 center, float radius)
            => drawn.Add($"sphere {P(center)} r={radius * matrix.MultiplyVector(Vector3.right).magnitude:F2} {C}");
    }
}
