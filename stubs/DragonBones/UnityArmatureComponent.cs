// Stand-in for the DragonBones runtime (DragonBones): an armature whose animation is told what to
// play; nothing is drawn.
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        public Animation animation { get; } = new Animation();
    }

    public class Animation
    {
        public void Play(string animationName, int playTimes = -1) { }
    }
}
