// Stand-in for UnityEngine (Unity is not here): Gizmos, editor-only drawing; nothing is drawn, the state is kept.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static Color color { get; set; } = Color.white;

        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
