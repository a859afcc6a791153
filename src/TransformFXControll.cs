/*
 * Plays the swap effect for one transformed bottle. Apply parks the new and old objects under
 * anchor transforms and arms a delay, and Update plays the effect's animation once that delay runs
 * out. AnimStopCallback then returns the new object to its saved parent, releases the old one to
 * its pool and destroys the effect 1.2 s later. SetFlowSettings optionally sizes and turns the
 * connecting line.
 */
using UnityEngine;

public class TransformFXControll : MonoBehaviour
{
    [SerializeField]
    public Transform newBankParent;
    [SerializeField]
    public Transform oldBankParent;
    [SerializeField]
    public Transform lineTransformChild;

    private Transform saveParent;

    private GameObject newBank;
    private GameObject oldBank;

    private bool readyAnimation = false;

    private float timeLeft = 0.0f;

    private AnimationController lineAnimController;

    public void StartTimer(float offset)
    {
        readyAnimation = true;
        timeLeft = offset;
    }

    public void SetFlowSettings(float _flowLength, float _rotateByY)
    {
        lineTransformChild.Rotate(0, _rotateByY, 0, Space.World);
        Vector3 tempScale = lineTransformChild.localScale;
        // The line's x scale is 0.464 per unit of distance, so targets two units apart give 0.928.
        tempScale.x = 0.464f * _flowLength;
        lineTransformChild.localScale = tempScale;
        lineAnimController = lineTransformChild.GetComponent<AnimationController>();
    }

    public void SetChildForNew(GameObject _newBank)
    {
        _newBank.transform.parent = newBankParent;
        newBank = _newBank;
    }

    public void SetChildForOld(GameObject _oldBank)
    {
        _oldBank.transform.parent = oldBankParent;
        oldBank = _oldBank;
    }

    public void Apply(GameObject _newBank, GameObject _oldBank, float timeOffset)
    {
        // Saved before reparenting so that AnimStopCallback can put the new object back, which
        // means AnimStopCallback must not run before Apply.
        saveParent = _newBank.transform.parent;

        SetChildForNew(_newBank);
        SetChildForOld(_oldBank);

        StartTimer(timeOffset);
    }

    public void AnimStopCallback()
    {
        newBank.transform.parent = saveParent;
        newBank.transform.localScale = Vector3.one;
        oldBank.GetComponent<PoolObject>().DestroySelf();
        Destroy(gameObject, 1.2f);
    }

    void Update()
    {
        // The countdown runs every frame, but only an armed timer triggers playback, and it
        // disarms itself so the animation starts only once.
        timeLeft -= Time.deltaTime;
        if (readyAnimation && timeLeft < 0)
        {
            readyAnimation = false;
            newBank.transform.localScale = Vector3.one;
            if(lineAnimController != null)
            {
                lineAnimController.enabled = true;
            }
            animation.Play();
        }
    }
}
