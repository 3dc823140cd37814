// Stand-in for the Unity engine's colliders and rays (Collider, BoxCollider, CapsuleCollider,
// MeshCollider, Ray, RaycastHit): each collider is the box of its object's position and scale
// (times a box collider's size), kept square to the axes; cameras look along +z, so a ray from
// a screen point goes straight along z. The host touches only objects whose collider is on and
// not of zero size.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray (Vector3 pOrigin, Vector3 pDirection) { origin = pOrigin; direction = pDirection; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		// Where the ray met the box, 0 to 1 across its width and height.
		public Vector2 textureCoord;

		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		// The nearest collider the ray meets, on a layer the mask takes.
		public static bool Raycast (Ray pRay, out RaycastHit pHit, float pMaxDistance, int pLayerMask)
		{
			pHit = new RaycastHit ();
			bool tFound = false;
			foreach (Collider tCollider in UnityHost.SceneComponents<Collider> ())
				if ((pLayerMask & (1 << tCollider.gameObject.layer)) != 0 && tCollider.Raycast (pRay, out RaycastHit tHit, pMaxDistance)) {
					pMaxDistance = tHit.distance;
					pHit = tHit;
					tFound = true;
				}
			return tFound;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		internal virtual Vector3 Size { get { return Vector3.one; } }

		public bool Raycast (Ray pRay, out RaycastHit pHit, float pMaxDistance)
		{
			pHit = new RaycastHit ();
			if (!enabled || !gameObject.activeInHierarchy)
				return false;
			Vector3 tSize = Vector3.Scale (transform.lossyScale, Size);
			Vector3 tMin = transform.position - tSize / 2f;
			float tX = pRay.origin.x - tMin.x, tY = pRay.origin.y - tMin.y;
			float tDistance = tMin.z - pRay.origin.z;
			if (tSize.x <= 0f || tSize.y <= 0f || tX < 0f || tX > tSize.x || tY < 0f || tY > tSize.y || tDistance < 0f || tDistance > pMaxDistance)
				return false;
			pHit = new RaycastHit { collider = this, distance = tDistance, point = new Vector3 (pRay.origin.x, pRay.origin.y, tMin.z),
				textureCoord = new Vector2 (tX / tSize.x, tY / tSize.y) };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		// Kept for the game; the box stands on its object's position here.
		public Vector3 center = Vector3.zero;

		internal override Vector3 Size { get { return size; } }
	}

	public class CapsuleCollider : Collider { }

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	// The navigation mesh agent: named by a field only, so it holds nothing.
	public class NavMeshAgent : Behaviour { }
}
