// Stands in for Unity's colliders, physic materials and terrain (Unity 4 names), each an axis-aligned box.
namespace UnityEngine
{
	public class Collider : Behaviour
	{
		public bool isTrigger;
		public PhysicMaterial material;

		internal virtual Vector3 Center { get { return Vector3.zero; } }
		internal virtual Vector3 Size { get { return Vector3.zero; } }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return size; } }
	}

	// Upright, radius 0.5.
	public class CapsuleCollider : Collider
	{
		public float height = 2;

		internal override Vector3 Size { get { return new Vector3(1, Mathf.Max(height, 1), 1); } }
	}

	// Radius 0.5.
	public class WheelCollider : Collider
	{
		public float steerAngle;

		/// <summary>
		/// Every wheel is a unit box; Unity's WheelCollider has a radius property, which this stub
		/// lacks.
		/// </summary>
		internal override Vector3 Size { get { return Vector3.one; } }

		// Touching (or within 0.05 above) a solid collider of another body that is not a wheel.
		public bool isGrounded
		{
			get
			{
				Rigidbody own = attachedRigidbody;
				Vector3 min, max, cmin, cmax;
				Physics.Box(this, out min, out max);
				min.y -= 0.05f;
				foreach (Collider c in Physics.Colliders())
				{
					if (c.isTrigger || c is WheelCollider) continue;
					Physics.Box(c, out cmin, out cmax);
					if (Physics.Overlap(min, max, cmin, cmax) && (own == null || c.attachedRigidbody != own)) return true;
				}
				return false;
			}
		}
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
	}

	/// <summary>
	/// Only two of Unity's combine modes; Multiply and Maximum are missing here.
	/// </summary>
	public enum PhysicMaterialCombine { Average, Minimum }

	public class PhysicMaterial : Object
	{
		public float dynamicFriction, staticFriction, bounciness, dynamicFriction2, staticFriction2;
		public Vector3 frictionDirection2;
		public PhysicMaterialCombine frictionCombine, bounceCombine;
	}

	public class TerrainData : Object
	{
		public PhysicMaterial physicMaterial;
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData;
	}
}
