// Stand-in for TouchScript, a touch-input add-on: the make-up scene imports its namespaces but
// calls nothing in them, so each holds just one of its types, doing nothing.
namespace TouchScript
{
	public class TouchManager { }
}

namespace TouchScript.Gestures
{
	public class TransformGesture { }
}

namespace TouchScript.Hit
{
	public class HitTest { }
}
