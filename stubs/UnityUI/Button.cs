// Stand-in for Unity's own UI button (UnityEngine.UI.Button): a touch (the host's OnClick)
// calls the method its prefab names on the behaviour its prefab points at.
namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public MonoBehaviour onClickTarget;
		public string onClickMethod;

		void OnClick ()
		{
			if (onClickTarget != null)
				UnityHost.SendMessage (onClickTarget, onClickMethod);
		}
	}
}
