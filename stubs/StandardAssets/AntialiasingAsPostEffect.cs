// Stand-in for Unity's standard-asset image effect AntialiasingAsPostEffect: a camera component that draws nothing here.
using UnityEngine;

public class AntialiasingAsPostEffect : MonoBehaviour
{
}
