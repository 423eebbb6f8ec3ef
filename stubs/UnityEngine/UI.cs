// Stand-in for the Unity engine's UI (not the engine itself): an Image and a Text that only hold
// their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        float fill = 1;

        /// Held between 0 and 1, as in the engine.
        public float fillAmount { get { return fill; } set { fill = System.Math.Clamp(value, 0f, 1f); } }
    }

    public class Text : Component
    {
        public string text = "";
    }
}
