/*
 * Helpers that build and measure GameObjects. They create an object holding a component named by a
 * string, add or reuse trigger box and sphere colliders, and compute rectangles. The rectangles
 * come from child renderer bounds or collider bounds, either relative to the object's position or
 * in world space.
 */
using UnityEngine;

namespace Cydetec
{
    public static class ObjectUtils
    {
        public static Component CreateWithScript(string scriptName)
        {
            GameObject go = new GameObject(scriptName);

            // スクリプト作成
            return go.AddComponent(scriptName);
        }


        /// <summary>
        /// BoxColliderの当たり判定を作成する
        /// </summary>
        public static void CreateCollider(GameObject obj, float width, float height)
        {
            CreateCollider(obj, 0, 0, width, height);
        }
        public static void CreateCollider(GameObject obj, float cx, float cy, float width, float height)
        {
            // Reuses an existing BoxCollider, so repeated calls resize one collider instead of
            // stacking several. The z of both center and size is fixed at 1.
            BoxCollider collider = obj.GetComponent<BoxCollider>();
            if (collider == null)
            {
                obj.AddComponent<BoxCollider>();
                collider = obj.GetComponent<BoxCollider>();
            }
            collider.center = new Vector3(cx, cy, 1);
            collider.size = new Vector3(width, height, 1);
            collider.isTrigger = true;
        }

        public static void CreateSphereCollider(GameObject obj, float radius)
        {
            SphereCollider collider = obj.GetComponent<SphereCollider>();
            if (collider == null)
            {
                obj.AddComponent<SphereCollider>();
                collider = obj.GetComponent<SphereCollider>();
                // A newly added sphere collider starts disabled, while one that already existed
                // keeps its enabled state.
                collider.enabled = false;
            }
            collider.radius = radius;
            collider.isTrigger = true;
        }

        public static Rect GetRendererRect(this GameObject obj)
        {
            // The result starts from a unit rect at the origin and is combined with each child
            // rect. Each child rect is that child's renderer bounds offset by the child's own
            // position, and the object's own renderer is skipped.
            Rect rect = new Rect(0, 0, 1, 1);

            foreach (Transform tr in obj.GetComponentsInChildren<Transform>())
            {
                if (tr.gameObject != obj && tr.gameObject.renderer != null)
                {
                    Rect rc = new Rect(tr.gameObject.renderer.bounds.min.x - tr.position.x, tr.gameObject.renderer.bounds.min.y - tr.position.y, tr.gameObject.renderer.bounds.size.x, tr.gameObject.renderer.bounds.size.y);
                    rect = RectExtensions.Union(rect, rc);
                }
            }

            return rect;
        }
        public static Rect GetColliderRect(GameObject obj)
        {
            if (obj.collider == null)
            {
                // With no collider, returns the unit rect at the origin rather than an empty rect.
                return new Rect(0, 0, 1, 1);
            }

            // Subtracts the object's world position from the bounds, giving a rect relative to the
            // object; GetColliderWorldRect keeps world coordinates.
            return new Rect(obj.collider.bounds.min.x - obj.transform.position.x, obj.collider.bounds.min.y - obj.transform.position.y, obj.collider.bounds.size.x, obj.collider.bounds.size.y);
        }
        public static Rect GetColliderWorldRect(GameObject obj)
        {
            if (obj.collider == null)
            {
                return new Rect(0, 0, 1, 1);
            }

            return new Rect(obj.collider.bounds.min.x, obj.collider.bounds.min.y, obj.collider.bounds.size.x, obj.collider.bounds.size.y);
        }
    }
}
