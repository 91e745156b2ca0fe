// Stand-in for Unity's physics: box colliders, ray and capsule casts, the CharacterController and a falling Rigidbody.
using System;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public BoxCollider collider;

		public Transform transform { get { return collider.transform; } }
	}

	public class ControllerColliderHit
	{
		public Vector3 point, normal;
		public BoxCollider collider;
	}

	/// <summary>A box of this size at its object's world position and rotation, on the object's layer.</summary>
	public class BoxCollider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, maxDistance, layerMask, 0, true, out hitInfo);
		}

		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			// point2 is ignored here. A point is swept from point1 against boxes grown by radius,
			// where Unity sweeps the whole capsule between the two points.
			return Cast(point1, direction, maxDistance, layerMask, radius, true, out hitInfo);
		}

		/// <summary>The nearest box (grown by grow) that the ray enters within maxDistance; none that it starts inside.</summary>
		internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, float grow, bool triggers, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = maxDistance };
			bool found = false;
			direction = direction.normalized;
			foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy && (layerMask >> g.layer & 1) != 0))
				foreach (BoxCollider box in g.components.OfType<BoxCollider>().Where(b => triggers || !b.isTrigger))
				{
					Quaternion inverse = Quaternion.Inverse(box.transform.rotation);
					Vector3 p = inverse * (origin - box.transform.position), v = inverse * direction;
					float[] P = { p.x, p.y, p.z }, V = { v.x, v.y, v.z }, H = { box.size.x / 2 + grow, box.size.y / 2 + grow, box.size.z / 2 + grow };
					float near = float.NegativeInfinity, far = float.PositiveInfinity;
					int axis = 0;
					for (int i = 0; i < 3; i++)
					{
						if (Math.Abs(V[i]) < 1e-6f)
						{
							if (Math.Abs(P[i]) > H[i]) far = float.NegativeInfinity;
							continue;
						}
						float a = (-H[i] - P[i]) / V[i], b = (H[i] - P[i]) / V[i];
						if (Math.Min(a, b) > near) { near = Math.Min(a, b); axis = i; }
						far = Math.Min(far, Math.Max(a, b));
					}
					if (near > far || near <= 0 || near > hit.distance) continue;
					float[] n = new float[3];
					n[axis] = -Math.Sign(V[axis]);
					hit = new RaycastHit { distance = near, point = origin + direction * near, normal = box.transform.rotation * new Vector3(n[0], n[1], n[2]), collider = box };
					found = true;
				}
			return found;
		}
	}

	/// <summary>transform.position is its centre; Move slides on boxes that are not triggers.</summary>
	public class CharacterController : Component
	{
		const float skin = 0.01f;
		public float height = 2, radius = 0.5f;
		public bool isGrounded;
		public Vector3 velocity;

		/// <summary>
		/// Only the horizontal part is checked for walls, and the ground by one ray down. Upward
		/// motion is never checked, whereas Unity sweeps the whole capsule along the full motion.
		/// </summary>
		public void Move(Vector3 motion)
		{
			Vector3 start = transform.position, flat = new Vector3(motion.x, 0, motion.z);
			RaycastHit wall, ground;
			// Along the ground, a face steeper than about 45 degrees stops it.
			bool blocked = Physics.Cast(start, flat, flat.magnitude + radius, -1, 0, false, out wall) && wall.normal.y < 0.7f;
			if (blocked)
				flat = flat.normalized * Mathf.Max(wall.distance - radius, 0);
			Vector3 end = start + flat + new Vector3(0, motion.y, 0);
			isGrounded = Physics.Cast(new Vector3(end.x, start.y, end.z), Vector3.down, Mathf.Infinity, -1, 0, false, out ground)
				&& end.y - height / 2 <= ground.point.y + skin;
			if (isGrounded)
				end.y = ground.point.y + height / 2 + skin;
			transform.position = end;
			velocity = (end - start) / Time.deltaTime;
			if (blocked) Touch(wall);
			if (isGrounded) Touch(ground);
		}

		void Touch(RaycastHit h)
		{
			gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { point = h.point, normal = h.normal, collider = h.collider });
		}
	}

	public enum ForceMode { VelocityChange }

	/// <summary>Falls under gravity each frame; it collides with nothing.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
	}
}
