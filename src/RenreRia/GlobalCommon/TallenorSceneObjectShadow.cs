using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// A flat shadow on the ground under what it follows: it keeps the followed root's x and z.
	/// </summary>
	public class TallenorSceneObjectShadow : MonoBehaviour
	{
		public Transform followingRootTrans;

		void Update()
		{
			if(followingRootTrans == null) return;
			Vector3 tPosition = transform.position;
			tPosition.x = followingRootTrans.position.x;
			tPosition.z = followingRootTrans.position.z;
			transform.position = tPosition;
		}
	}
}
