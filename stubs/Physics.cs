// Stand-in for the Unity engine (not Unity itself): box colliders, the character controller, rays
// and the camera, written from what the scripts in src/ call.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A box: its transform's position, localScale times size.
    /// </summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;

        internal bool Working
        {
            get { return !destroyed && isActiveAndEnabled; }
        }

        internal Vector3 Half
        {
            get
            {
                Vector3 s = transform.localScale;
                return new Vector3(Mathf.Abs(s.x * size.x), Mathf.Abs(s.y * size.y), Mathf.Abs(s.z * size.z)) * 0.5f;
            }
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position;
            Vector3 h = Half + other.Half;
            return Mathf.Abs(d.x) < h.x && Mathf.Abs(d.y) < h.y && Mathf.Abs(d.z) < h.z;
        }
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Moves the transform, unless that would put it inside a solid collider.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 from = transform.position;
            transform.position = from + motion;
            if (Engine.All<Collider>().Any(c => !c.isTrigger && !(c is CharacterController) && c.Working && Overlaps(c)))
            {
                transform.position = from;
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider ? collider.transform : null; }
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest active collider on a layer in the mask, within maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (Collider c in Engine.All<Collider>().Where(c => c.Working && (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector3 lo = c.transform.position - c.Half, hi = c.transform.position + c.Half;
                float near = 0, far = nearest;
                if (Slab(ray.origin.x, ray.direction.x, lo.x, hi.x, ref near, ref far) && Slab(ray.origin.y, ray.direction.y, lo.y, hi.y, ref near, ref far) && Slab(ray.origin.z, ray.direction.z, lo.z, hi.z, ref near, ref far))
                {
                    nearest = near;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = c };
                }
            }
            return hitInfo.collider;
        }

        static bool Slab(float origin, float direction, float lo, float hi, ref float near, ref float far)
        {
            if (Mathf.Abs(direction) < 1e-6f)
            {
                return origin >= lo && origin <= hi;
            }
            float t1 = (lo - origin) / direction, t2 = (hi - origin) / direction;
            near = System.Math.Max(near, System.Math.Min(t1, t2));
            far = System.Math.Min(far, System.Math.Max(t1, t2));
            return near <= far;
        }
    }

    /// <summary>
    /// A pinhole camera at its transform, facing as LookAt turned it.
    /// </summary>
    public class Camera : Behaviour
    {
        public int pixelWidth = 800;
        public int pixelHeight = 600;
        public float fieldOfView = 60;

        public static Camera main
        {
            get { return Engine.All<Camera>().FirstOrDefault(c => c.isActiveAndEnabled); }
        }

        /// <summary>
        /// Screen points are pixels from the bottom left.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float scale = Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2) / (pixelHeight / 2f);
            Vector3 forward = transform.forward, right = transform.right, up = Vector3.Cross(forward, right);
            return new Ray(transform.position, forward + right * ((pos.x - pixelWidth / 2f) * scale) + up * ((pos.y - pixelHeight / 2f) * scale));
        }
    }
}
