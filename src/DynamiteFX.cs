/*
 * Drives a dynamite prop's animations: a start clip, then, one second later, an idle clip that
 * re-queues itself, plus a separate end object that plays out and destroys itself.
 */
using UnityEngine;

public class DynamiteFX : MonoBehaviour
{
    [SerializeField]
    GameObject startAnimObj;

    [SerializeField]
    GameObject endAnimObj;

    public void PlayBornAnimation(int level)
    {
        PlayStartAnimation();
    }

    void PlayStartAnimation()
    {
        startAnimObj.animation.Play("MainBoomStart(4)");
        AlarmClockFactory.instance.StartTimer(PlayLoopAnimation, 1f);
    }

    void PlayLoopAnimation()
    {
        // The idle clip registers this method as its own callback, so it repeats until
        // startAnimObj is destroyed.
        if (startAnimObj != null)
        {
            if (startAnimObj.GetComponent<AnimationCallbacker>() == null)
            {
                startAnimObj.AddComponent<AnimationCallbacker>();
            }
            startAnimObj.GetComponent<AnimationCallbacker>().PlayAndCallback("MainBoomIdle(4)", PlayLoopAnimation, 15, QueueMode.PlayNow);
        }
    }

    public void PlayDieAnimation()
    {
        if (endAnimObj != null)
        {
            endAnimObj.AddComponent<AnimationCallbacker>().PlayAndDestroy();
        }
    }
}
