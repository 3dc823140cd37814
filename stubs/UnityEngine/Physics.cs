// Stand-in for the Unity engine's colliders (Collider, BoxCollider): they hold their values; the
// host touches only objects whose collider is on and not of zero size.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}
}
