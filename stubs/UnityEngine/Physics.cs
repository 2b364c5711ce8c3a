// Stand-ins for Unity's physics (Collider, BoxCollider, SphereCollider, MeshCollider, Rigidbody, Physics, RaycastHit): rays hit the box and sphere colliders of active objects that they start outside of; nothing moves by itself; a trigger that starts to overlap another collider, one of them with a Rigidbody, gets OnTriggerEnter; the collider under the mouse gets OnMouseOver/OnMouseExit/OnMouseDown/OnMouseDrag/OnMouseUp, as Unity sends them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>
		/// Colliders that don't override this, such as MeshCollider, are never hit by rays here,
		/// unlike Unity, which raycasts against mesh colliders too.
		/// </summary>
		internal virtual bool Hit(Ray ray, out float distance)
		{
			distance = 0f;
			return false;
		}

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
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
			if (near > far || near < 0f)
			{
				return false;
			}
			Vector3 local = o + d * near + center;
			distance = (transform.TransformPoint(local) - ray.origin).magnitude;
			return true;
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
				Vector3 max = -min;
				for (int corner = 0; corner < 8; corner++)
				{
					Vector3 point = transform.TransformPoint(center + new Vector3(size.x * ((corner & 1) - 0.5f), size.y * (((corner >> 1) & 1) - 0.5f), size.z * (((corner >> 2) & 1) - 0.5f)));
					min = new Vector3(Math.Min(min.x, point.x), Math.Min(min.y, point.y), Math.Min(min.z, point.z));
					max = new Vector3(Math.Max(max.x, point.x), Math.Max(max.y, point.y), Math.Max(max.z, point.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 c = transform.TransformPoint(center);
			// The radius scales by the larger of the x and y lossy scale only, while Unity scales
			// it by the largest of all three axes.
			float r = radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
			Vector3 toCenter = c - ray.origin;
			float along = toCenter.x * ray.direction.x + toCenter.y * ray.direction.y + toCenter.z * ray.direction.z;
			float squared = toCenter.sqrMagnitude - along * along;
			distance = along - (float)Math.Sqrt(Math.Max(r * r - squared, 0f));
			return squared <= r * r && along >= 0f;
		}

		public override Bounds bounds
		{
			get
			{
				float r = radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
				return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
			}
		}
	}

	public sealed class MeshCollider : Collider
	{
	}

	public sealed class Rigidbody : Component
	{
		/// <summary>
		/// Stored only: no body here falls or moves, unlike Unity, where gravity pulls it on each
		/// physics step.
		/// </summary>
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
		public const int DefaultRaycastLayers = ~(1 << 2);

		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
		static GameObject mouseOver, mousePressed;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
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

		/// <summary>
		/// Only OnTriggerEnter is sent; unlike Unity, there is no OnTriggerStay, no OnTriggerExit
		/// and no collision message for pairs that are not triggers.
		/// </summary>
		internal static void Simulate()
		{
			Collider[] colliders = Array.FindAll(Object.FindObjectsOfType<Collider>(), c => c.enabled);
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					if ((!a.isTrigger && !b.isTrigger) || (a.GetComponentInParent<Rigidbody>() == null && b.GetComponentInParent<Rigidbody>() == null) || !Overlap(a.bounds, b.bounds))
					{
						continue;
					}
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					if (!touching.Contains(pair))
					{
						a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
						b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			touching = now;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
		}

		internal static void SendMouseEvents()
		{
			List<Camera> cameras = new List<Camera>(Object.FindObjectsOfType<Camera>());
			cameras.Sort((a, b) => b.depth.CompareTo(a.depth));
			GameObject hit = null;
			foreach (Camera camera in cameras)
			{
				Vector3 view = camera.ScreenToViewportPoint(Input.mousePosition);
				RaycastHit hitInfo;
				if (camera.enabled && view.x >= 0f && view.x <= 1f && view.y >= 0f && view.y <= 1f && Raycast(camera.ScreenPointToRay(Input.mousePosition), out hitInfo, camera.farClipPlane - camera.nearClipPlane, camera.cullingMask & DefaultRaycastLayers))
				{
					hit = hitInfo.collider.gameObject;
					break;
				}
			}
			// Unlike Unity, no OnMouseEnter is sent when a new object comes under the pointer, and
			// a release sends no OnMouseUpAsButton.
			if (mouseOver != hit)
			{
				Notify(mouseOver, "OnMouseExit");
				mouseOver = hit;
			}
			Notify(hit, "OnMouseOver");
			if (Input.GetMouseButtonDown(0))
			{
				mousePressed = hit;
				Notify(hit, "OnMouseDown");
			}
			else if (Input.GetMouseButton(0))
			{
				Notify(mousePressed, "OnMouseDrag");
			}
			else if (Input.GetMouseButtonUp(0) && mousePressed != null)
			{
				Notify(mousePressed, "OnMouseUp");
				mousePressed = null;
			}
		}

		static void Notify(GameObject go, string message)
		{
			if (go != null)
			{
				go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
