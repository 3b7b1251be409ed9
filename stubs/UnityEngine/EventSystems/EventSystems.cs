// Stand-in for Unity's EventSystems (EventSystem.RaycastAll over Graphics, pointer data, handler interfaces) and
// RectTransformUtility. The host delivers pointer events by calling the handler interfaces itself.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem currentSystem;

        // Created on first use (and again after Engine.Reset).
        public static EventSystem current
        {
            get => currentSystem ??= new GameObject("EventSystem").AddComponent<EventSystem>();
            set => currentSystem = value;
        }

        // Active objects with a Graphic whose rect (world position +- sizeDelta * scale / 2) holds the point,
        // except under a CanvasGroup that does not block raycasts; last created first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var objects = Engine.Objects;
            for (int i = objects.Count - 1; i >= 0; i--)
            {
                var go = objects[i];
                if (!go.activeInHierarchy || go.GetComponent<Graphic>() == null || !BlocksRaycasts(go.transform))
                {
                    continue;
                }
                var rect = (RectTransform)go.transform;
                Vector3 centre = rect.position, scale = rect.LossyScale;
                float hx = System.Math.Abs(rect.sizeDelta.x * scale.x) / 2, hy = System.Math.Abs(rect.sizeDelta.y * scale.y) / 2;
                Vector2 p = eventData.position;
                if (p.x >= centre.x - hx && p.x <= centre.x + hx && p.y >= centre.y - hy && p.y <= centre.y + hy)
                {
                    raycastResults.Add(new RaycastResult { gameObject = go });
                }
            }
        }

        static bool BlocksRaycasts(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.blocksRaycasts)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
        public Camera pressEventCamera => null;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // The point relative to the rect's world position; always on the plane of an overlay canvas.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}
