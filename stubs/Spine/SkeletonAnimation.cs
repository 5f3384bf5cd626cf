// Stand-in for Spine (Spine.Unity): the game imports the namespace and uses none of its members, so
// only its animation component is here, empty.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
    }
}
