// Stands in for the Unity engine: pointer events for drag and drop.
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }

    /// <summary>Lets the camera that holds it see colliders for pointer events.</summary>
    public class Physics2DRaycaster : MonoBehaviour
    {
    }

    public class StandaloneInputModule : MonoBehaviour
    {
    }

    /// <summary>Each frame turns the left button and the pointer's moves into drag and drop events.</summary>
    public class EventSystem : MonoBehaviour
    {
        GameObject mDragged;
        Vector3 mLastPosition;

        void Update()
        {
            var eventData = new PointerEventData { position = Input.mousePosition };
            if (mDragged == null)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Drag begins on the press itself, and only on the object hit; Unity waits for
                    // a drag threshold and also searches parents for handlers.
                    mDragged = Nearest<IBeginDragHandler>();
                    mDragged?.GetComponent<IBeginDragHandler>().OnBeginDrag(eventData);
                    mLastPosition = Input.mousePosition;
                }
            }
            else if (Input.held[0])
            {
                if (!Input.mousePosition.Equals(mLastPosition))
                    mDragged.GetComponent<IDragHandler>()?.OnDrag(eventData);
                mLastPosition = Input.mousePosition;
            }
            else
            {
                Nearest<IDropHandler>()?.GetComponent<IDropHandler>().OnDrop(eventData);
                mDragged.GetComponent<IEndDragHandler>()?.OnEndDrag(eventData);
                mDragged = null;
            }
        }

        static GameObject Nearest<T>()
        {
            Camera camera = Camera.main;
            if (camera == null || camera.GetComponent<Physics2DRaycaster>() == null)
                return null;
            return Engine.UnderMouse(camera).FirstOrDefault(go => go.GetComponent<T>() != null);
        }
    }
}
