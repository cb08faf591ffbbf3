// Stand-in for Unity's UI package (UnityEngine.UI): the graphics that the game's scripts set.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }
}
