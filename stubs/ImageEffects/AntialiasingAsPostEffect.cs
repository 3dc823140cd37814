// Stand-in for Unity's standard-assets image effect AntialiasingAsPostEffect: a camera
// component that does nothing here.
using UnityEngine;

public class AntialiasingAsPostEffect : MonoBehaviour { }
