// Stand-in for iTween, the tweening add-on: what the game calls of it.
public class iTween : UnityEngine.MonoBehaviour
{
	public enum EaseType
	{
		easeInBack,
		easeInOutElastic,
		easeInOutSine,
		easeOutBack,
		easeOutBounce,
		easeOutCubic,
		easeOutElastic,
		easeOutSine,
		linear,
	}
}
