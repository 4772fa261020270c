// Stand-in for the post-processing stack's GraphicsUtils: only Destroy, which the game's MaterialFactory calls.
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) { if (obj != null) Object.Destroy(obj); }
    }
}
