// Stand-in for Unity's physics, not the real UnityEngine: every collider is an axis-aligned box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Behaviour {
		public Vector3 size = new Vector3(1, 1, 1);
		internal float Min(int i) => transform.position[i] - size[i] / 2;
		internal float Max(int i) => transform.position[i] + size[i] / 2;
		internal bool Touches(Collider o, float margin) {
			for (int i = 0; i < 3; i++) {
				if (Min(i) > o.Max(i) + margin || o.Min(i) > Max(i) + margin) return false;
			}
			return true;
		}
	}

	public class CapsuleCollider : Collider { }

	public class Rigidbody : Component {
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
		/// <summary>
		/// No mass is used, as if every body weighed 1, unlike Unity, which divides the force by
		/// Rigidbody.mass.
		/// </summary>
		public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z) * Time.deltaTime;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public struct RaycastHit {
		public Vector3 point;
		public Transform transform;
	}

	public static class Physics {
		internal static List<Collider> Colliders() => Engine.Live<Collider>().Where(c => c.enabled).ToList();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
			Raycast(origin, direction, out hitInfo, float.PositiveInfinity);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			var d = direction * (1 / direction.magnitude);
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (var c in Colliders()) {
				float near = 0, far = float.PositiveInfinity;
				bool inside = true;
				for (int i = 0; i < 3; i++) {
					inside &= origin[i] >= c.Min(i) && origin[i] <= c.Max(i);
					if (d[i] == 0) {
						if (origin[i] < c.Min(i) || origin[i] > c.Max(i)) far = -1;
					} else {
						float a = (c.Min(i) - origin[i]) / d[i], b = (c.Max(i) - origin[i]) / d[i];
						near = Math.Max(near, Math.Min(a, b));
						far = Math.Min(far, Math.Max(a, b));
					}
				}
				if (!inside && near <= far && near <= best) {
					best = near;
					hitInfo.point = origin + d * near;
					hitInfo.transform = c.transform;
				}
			}
			return hitInfo.transform != null;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) =>
			Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end));

		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// Host part: moves the bodies, then tells both sides of each contact that has begun.
		internal static void Step() {
			var all = Colliders();
			foreach (var rb in Engine.Live<Rigidbody>().Where(rb => !rb.isKinematic)) {
				if (rb.useGravity) rb.velocity += Vector3.down * (9.81f * Time.deltaTime);
				var c = rb.GetComponent<Collider>();
				float bottom = rb.transform.position.y - (c?.size.y ?? 0) / 2;
				rb.transform.position += rb.velocity * Time.deltaTime;
				if (c == null || !c.enabled) continue;
				foreach (var o in all) {
					// Bodies are only lifted onto what they land on, and side contacts never push
					// them apart, unlike Unity's solver.
					if (o.gameObject != c.gameObject && c.Touches(o, 0) && bottom >= o.Max(1) - 0.01f) {
						rb.transform.position += new Vector3(0, o.Max(1) - c.Min(1), 0);
						rb.velocity.y = Math.Max(rb.velocity.y, 0);
					}
				}
			}
			var now = new HashSet<(Collider, Collider)>();
			foreach (var a in all) {
				foreach (var b in all) {
					// A kinematic body counts here, so two kinematic bodies still exchange
					// OnCollisionEnter; Unity sends collision messages only when a non-kinematic
					// body is involved, and it also sends Stay and Exit, which this stub never
					// sends.
					if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody>() ?? b.GetComponent<Rigidbody>()) != null && a.Touches(b, 0.01f)) {
						now.Add((a, b));
						if (!touching.Contains((a, b))) {
							foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) m.Send("OnCollisionEnter", new Collision { gameObject = b.gameObject });
						}
					}
				}
			}
			touching = now;
		}
	}
}
