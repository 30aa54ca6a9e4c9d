// Stands in for the Unity engine: sprites, the camera and 2D raycasts.
using System.Linq;

namespace UnityEngine
{
    /// <summary>A blank placeholder picture that has only a name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool enabled = true;
    }

    /// <summary>Looks along +z; screen x,y are world x,y.</summary>
    public class Camera : Component
    {
        /// <summary>
        /// Any active camera qualifies; Unity takes the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Hierarchy().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x, position.y, transform.position.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, position.y, transform.position.z), new Vector3(0, 0, 1));
        }
    }

    public class Collider2D : Component
    {
    }

    /// <summary>A box of size times the object's scale, centred on its position.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance)
        {
            return Engine.Hierarchy().Where(go => go.activeInHierarchy)
                .Select(go => go.GetComponent<BoxCollider2D>())
                .Where(box => box != null && Holds(box, ray.origin) && box.transform.position.z - ray.origin.z <= distance)
                .OrderBy(box => box.transform.position.z)
                .Select(box => new RaycastHit2D { collider = box })
                .ToArray();
        }

        static bool Holds(BoxCollider2D box, Vector3 point)
        {
            Vector3 centre = box.transform.position;
            Vector3 scale = box.transform.localScale;
            // The box ignores rotation and has no offset, unlike Unity's BoxCollider2D.
            return System.Math.Abs(point.x - centre.x) <= box.size.x * scale.x / 2
                && System.Math.Abs(point.y - centre.y) <= box.size.y * scale.y / 2;
        }
    }
}
