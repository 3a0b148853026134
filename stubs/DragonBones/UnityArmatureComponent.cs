// Stand-in for the DragonBones runtime (DragonBones): an armature whose animation records what it
// was told to play; nothing is drawn.
using UnityEngine;

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        public Animation animation { get; } = new Animation();
    }

    public class Animation
    {
        public string lastAnimationName { get; private set; }
        public int playTimes { get; private set; }

        public void Play(string animationName, int playTimes = -1)
        {
            lastAnimationName = animationName;
            this.playTimes = playTimes;
        }
    }
}
