// Stand-in for Unity's UI (UnityEngine.UI): Graphic, Image, Text and a ScrollRect that lays its content out in a row.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    // horizontalNormalizedPosition p puts content child i at world x = Screen.width / 2 + (i - p * n) * its width,
    // so the child at index p * n sits at the centre of the screen; the row is laid out again each frame.
    public class ScrollRect : UIBehaviour
    {
        float normalized;

        public RectTransform content { get; set; }
        public Vector2 velocity { get; set; }

        public float horizontalNormalizedPosition
        {
            get => normalized;
            set
            {
                normalized = value;
                Layout();
            }
        }

        void Update()
        {
            Layout();
        }

        void Layout()
        {
            if (content == null)
            {
                return;
            }
            int n = content.childCount;
            for (int i = 0; i < n; i++)
            {
                var child = (RectTransform)content.GetChild(i);
                Vector3 p = child.position;
                child.position = new Vector3(Screen.width / 2f + (i - normalized * n) * child.sizeDelta.x, p.y, p.z);
            }
        }
    }
}
