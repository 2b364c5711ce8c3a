// Stand-ins for Unity's physics (Collider, BoxCollider, SphereCollider, MeshCollider, Rigidbody, Physics, RaycastHit): rays hit the box and sphere colliders of active objects; nothing moves by itself.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual bool Hit(Ray ray, out float distance)
		{
			distance = 0f;
			return false;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			float[] origin = { o.x, o.y, o.z };
			float[] dir = { d.x, d.y, d.z };
			float[] half = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-9f)
				{
					if (Math.Abs(origin[i]) > half[i])
					{
						return false;
					}
					continue;
				}
				float a = (-half[i] - origin[i]) / dir[i];
				float b = (half[i] - origin[i]) / dir[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			if (near > far || far < 0f)
			{
				return false;
			}
			Vector3 local = o + d * Math.Max(near, 0f) + center;
			distance = (transform.TransformPoint(local) - ray.origin).magnitude;
			return true;
		}
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 c = transform.TransformPoint(center);
			float r = radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
			Vector3 toCenter = c - ray.origin;
			float along = toCenter.x * ray.direction.x + toCenter.y * ray.direction.y + toCenter.z * ray.direction.z;
			float squared = toCenter.sqrMagnitude - along * along;
			distance = along - (float)Math.Sqrt(Math.Max(r * r - squared, 0f));
			return squared <= r * r && along >= 0f;
		}
	}

	public sealed class MeshCollider : Collider
	{
	}

	public sealed class Rigidbody : Component
	{
		public bool useGravity = true;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity, -1);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			hitInfo.distance = float.PositiveInfinity;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				float d;
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Hit(ray, out d) && d <= distance && d < hitInfo.distance)
				{
					hitInfo.distance = d;
					hitInfo.point = ray.GetPoint(d);
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
	}
}
