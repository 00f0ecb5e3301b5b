// Part of the stand-in of the Unity engine: a small physics. Bodies fall under gravity and stop on solid colliders,
// which are axis-aligned boxes in world space; contacts and trigger overlaps are reported to both sides.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool isKinematic;
		public bool useGravity = true;

		// Forces added since the last step: an acceleration over the step and an instant change of velocity.
		private Vector3 acceleration;
		private Vector3 velocityChange;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode) {
				case ForceMode.Force: acceleration += force / mass; break;
				case ForceMode.Acceleration: acceleration += force; break;
				case ForceMode.Impulse: velocityChange += force / mass; break;
				case ForceMode.VelocityChange: velocityChange += force; break;
			}
		}

		internal void Integrate(float dt)
		{
			if (!isKinematic) {
				velocity += velocityChange + (acceleration + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			}
			acceleration = velocityChange = Vector3.zero;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The box this collider fills in world space.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 size = Vector3.Scale(LocalSize(), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(LocalCenter()), size);
			}
		}

		internal virtual Vector3 LocalCenter() { return Vector3.zero; }
		internal virtual Vector3 LocalSize() { return Vector3.one; }

		/// <summary>The body this collider moves with: on its own object or on a parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body) return body;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 LocalSize() { return size; }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>The axis of the capsule: 0 x, 1 y, 2 z.</summary>
		public int direction = 1;

		internal override Vector3 LocalCenter() { return center; }

		internal override Vector3 LocalSize()
		{
			Vector3 size = Vector3.one * (2f * radius);
			size[direction] = Math.Max(height, 2f * radius);
			return size;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		private const float RestingSink = 0.01f, ContactSlack = 0.02f, StepOffset = 0.1f;
		private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		private static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		/// <summary>The nearest collider box the ray enters within distance; boxes the ray starts inside are not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			bool found = false;
			foreach (Collider c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float enter = 0f, exit = float.PositiveInfinity;
				int enterAxis = -1;
				bool missed = false;
				for (int axis = 0; axis < 3 && !missed; axis++) {
					float o = origin[axis], d = direction[axis], lo = b.min[axis], hi = b.max[axis];
					if (Math.Abs(d) < 1e-8f) {
						missed = o < lo || o > hi;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
					if (t1 > enter) { enter = t1; enterAxis = axis; }
					exit = Math.Min(exit, t2);
					missed = enter > exit;
				}
				// enterAxis stays -1 when the origin is inside the box.
				if (missed || enterAxis < 0 || enter > distance || (found && enter >= hitInfo.distance)) continue;
				Vector3 normal = Vector3.zero;
				normal[enterAxis] = direction[enterAxis] > 0f ? -1f : 1f;
				hitInfo = new RaycastHit { point = origin + direction * enter, normal = normal, distance = enter, collider = c };
				found = true;
			}
			return found;
		}

		private static List<Collider> Colliders()
		{
			return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();
		}

		/// <summary>One fixed step: moves the bodies, stops them on solid colliders, then reports new contacts and trigger overlaps.</summary>
		private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		/// <summary>Colliders on these two layers pass through each other and send no messages (the layer collision matrix).</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			ignoredLayers.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
		}

		private static bool Ignored(Collider a, Collider b)
		{
			int la = a.gameObject.layer, lb = b.gameObject.layer;
			return ignoredLayers.Contains((Math.Min(la, lb), Math.Max(la, lb)));
		}

		internal static void Simulate(float dt)
		{
			List<Collider> colliders = Colliders();
			var owners = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
			// Boxes of colliders without a body stay put during the step.
			var fixedBoxes = colliders.Where(c => owners[c] == null).ToDictionary(c => c, c => c.bounds);
			Func<Collider, Bounds> box = c => owners[c] == null ? fixedBoxes[c] : c.bounds;
			List<Collider> solids = colliders.Where(c => !c.isTrigger).ToList();
			foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>()) {
				body.Integrate(dt);
				if (body.isKinematic) continue;
				Vector3 step = body.velocity * dt;
				body.transform.position += step;
				foreach (Collider own in solids.Where(c => owners[c] == body)) {
					foreach (Collider other in solids) {
						if (owners[other] != body && !Ignored(own, other)) PushOut(body, own.bounds, box(other), step);
					}
				}
			}

			HashSet<(Collider, Collider)> newContacts = new HashSet<(Collider, Collider)>();
			HashSet<(Collider, Collider)> newOverlaps = new HashSet<(Collider, Collider)>();
			foreach (Collider a in colliders.Where(c => owners[c] != null)) {
				Bounds ab = a.bounds, near = ab;
				near.extents += Vector3.one * ContactSlack;
				foreach (Collider b in colliders) {
					if (owners[b] == owners[a] || Ignored(a, b)) continue;
					Bounds bb = box(b);
					var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
					if (a.isTrigger || b.isTrigger) {
						if (ab.Intersects(bb)) newOverlaps.Add(pair);
					} else if (!owners[a].isKinematic && near.Intersects(bb)) {
						newContacts.Add(pair);
					}
				}
			}
			var began = newContacts.Except(contacts).ToList();
			var entered = newOverlaps.Except(overlaps).ToList();
			contacts = newContacts;
			overlaps = newOverlaps;
			foreach (var pair in began) {
				Notify(pair.Item1, "OnCollisionEnter", new Collision { collider = pair.Item2 });
				Notify(pair.Item2, "OnCollisionEnter", new Collision { collider = pair.Item1 });
			}
			foreach (var pair in entered) {
				Notify(pair.Item1, "OnTriggerEnter", pair.Item2);
				Notify(pair.Item2, "OnTriggerEnter", pair.Item1);
			}
		}

		/// <summary>
		/// Moves the body out of a solid box, zeroing its velocity into it. The way out is along an axis the body was clear
		/// on before this step; of those, a small lift comes first (the lower edge counts as round, so a runner crossing
		/// from one box onto the next goes on), then the least penetration. As in PhysX, a body at rest stays sunk in by
		/// a little, so a ray from its centre down half its height still meets the ground.
		/// </summary>
		private static void PushOut(Rigidbody body, Bounds a, Bounds b, Vector3 step)
		{
			int best = -1;
			float bestDepth = 0f, bestSign = 0f;
			int bestRank = -1;
			for (int axis = 0; axis < 3; axis++) {
				float below = a.max[axis] - b.min[axis], above = b.max[axis] - a.min[axis];
				if (below <= 0f || above <= 0f) return;
				float depth = Math.Min(below, above), sign = below < above ? -1f : 1f;
				bool wasClear = Math.Min(below - step[axis], above + step[axis]) <= ContactSlack;
				bool smallLift = axis == 1 && sign > 0f && depth <= StepOffset;
				int rank = (wasClear ? 2 : 0) + (smallLift ? 1 : 0);
				if (rank > bestRank || (rank == bestRank && depth < bestDepth)) {
					best = axis;
					bestDepth = depth;
					bestSign = sign;
					bestRank = rank;
				}
			}
			if (bestDepth > RestingSink) {
				Vector3 push = Vector3.zero;
				push[best] = bestSign * (bestDepth - RestingSink);
				body.transform.position += push;
			}
			if (body.velocity[best] * bestSign < 0f) {
				Vector3 v = body.velocity;
				v[best] = 0f;
				body.velocity = v;
			}
		}

		/// <summary>Sends a physics message to the collider's object, and to its body's object when that is another one.</summary>
		private static void Notify(Collider self, string message, object argument)
		{
			if (!self || !self.gameObject.active) return;
			self.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
		}
	}
}
