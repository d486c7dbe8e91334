using UnityEngine;

/// <summary>
/// Plays a creature's legacy animation clips ("walk", "die", "idle", "attack") on its Animation
/// component.
/// </summary>
public class EntityLivingAnimationController : MonoBehaviour
{
    public void PlayAnimWalk()
    {
        Play("walk");
    }

    public void PlayDieAnim()
    {
        Play("die");
    }

    public void StopAllAnimation()
    {
        if (animation != null)
        {
            animation.Stop();
        }
    }

    public void Play(string clip)
    {
        if (animation != null)
        {
            animation.CrossFade(clip);
        }
    }
}
