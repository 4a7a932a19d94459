// Stand-in for a third-party swipe control, not the project's own: only the members ExamplePrevNext reads.
using UnityEngine;

public class SwipeControl : MonoBehaviour
{
    public Matrix4x4 matrix = Matrix4x4.identity;
    public int currentValue;
    public int maxValue;
}
