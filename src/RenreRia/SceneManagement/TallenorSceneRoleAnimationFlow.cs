using UnityEngine;

namespace RenreRia.SceneManagement
{
	/// <summary>
	/// A role of a scene's animation flow: its object and the name of its root bone.
	/// </summary>
	public class TallenorAnimationFlowRole
	{
		public GameObject RoleObject { get; private set; }
		public string RootBoneName { get; private set; }

		public TallenorAnimationFlowRole(GameObject pRoleObject, string pRootBoneName)
		{
			RoleObject = pRoleObject;
			RootBoneName = pRootBoneName;
		}
	}

	// Named by the dance scene's fields only; no scene plays a flow through it yet.
	public class TallenorSceneRoleAnimationFlowController
	{
	}
}
