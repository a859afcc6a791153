/*
 * Holds tunable heights, delays and camera-shake settings for dynamite effects as serialized
 * fields edited in the Inspector. It exposes them read-only through properties on a shared
 * instance, which other code reaches through DynamiteSettings.instance once Start has assigned it.
 */
using UnityEngine;

public class DynamiteSettings : MonoBehaviour
{
    /// <summary>
    /// These initializers are only defaults; values saved in the scene or prefab replace them when
    /// Unity deserializes the component.
    /// </summary>
    [SerializeField]
    float bigExplosionHeight = 1.0f;

    [SerializeField]
    float bigExplosionFXTime = 0.2f;

    [SerializeField]
    float smallExplosionTimeOut = 0.2f;

    [SerializeField]
    float smallExplosionHeight = 1.0f;

    [SerializeField]
    float smallExplosionFXTime = 1.7f;

    [SerializeField]
    float glowTimeOut = 0.4f;

    [SerializeField]
    float glowHeight = 0.1f;

    [SerializeField]
    float cellUpDownTimeOut = 0.5f;

    [SerializeField]
    float cameraShakeTimeOut = 1.0f;

    [SerializeField]
    Vector3 cameraShakeAmount = new Vector3(0.25f, 0.25f, 0);

    [SerializeField]
    float cameraShakeTime = 0.3f;

    /// <summary>
    /// This field and the four after it have no initializer, so they read zero unless set in the
    /// Inspector.
    /// </summary>
    [SerializeField]
    float cameraShakeNextWaveTimeOut;

    [SerializeField]
    Vector3 cameraSecondWaveShakeAmount;

    [SerializeField]
    float cameraSecondWaveShakeTime;

    [SerializeField]
    Vector3 cameraLastWaveShakeAmount;

    [SerializeField]
    float cameraLastWaveShakeTime;

    [SerializeField]
    float elementHitTime = 0.7f;

    [SerializeField]
    float elementHitTimeOut = 0.3f;

    /// <summary>
    /// Assigned in Start, not Awake, so code that reads it from another object's Awake, or before
    /// this object's first frame, finds null or an earlier instance.
    /// </summary>
    public static DynamiteSettings instance;

    #region Public properties

    /// <summary>
    /// The properties only have getters, so other scripts cannot change these values at run time;
    /// they change only through serialized data.
    /// </summary>
    public float BigExplosionHeight
    {
        get { return bigExplosionHeight; }
    }

    public float BigExplosionFXTime
    {
        get { return bigExplosionFXTime; }
    }

    public float SmallExplosionTimeOut
    {
        get { return smallExplosionTimeOut; }
    }

    public float SmallExplosionHeight
    {
        get { return smallExplosionHeight; }
    }

    public float SmallExplosionFXTime
    {
        get { return smallExplosionFXTime; }
    }

    public float GlowTimeOut
    {
        get { return glowTimeOut; }
    }

    public float GlowHeight
    {
        get { return glowHeight; }
    }

    public float CellUpDownTimeOut
    {
        get { return cellUpDownTimeOut; }
    }

    public float CameraShakeTimeOut
    {
        get { return cameraShakeTimeOut; }
    }

    public Vector3 CameraShakeAmount
    {
        get { return cameraShakeAmount; }
    }

    public float CameraShakeTime
    {
        get { return cameraShakeTime; }
    }

    public float CameraShakeNextWaveTimeOut
    {
        get { return cameraShakeNextWaveTimeOut; }
    }

    public Vector3 CameraSecondWaveShakeAmount
    {
        get { return cameraSecondWaveShakeAmount; }
    }

    public float CameraSecondWaveShakeTime
    {
        get { return cameraSecondWaveShakeTime; }
    }

    public Vector3 CameraLastWaveShakeAmount
    {
        get { return cameraLastWaveShakeAmount; }
    }

    public float CameraLastWaveShakeTime
    {
        get { return cameraLastWaveShakeTime; }
    }

    public float ElementHitTime
    {
        get { return elementHitTime; }
    }

    public float ElementHitTimeOut
    {
        get { return elementHitTimeOut; }
    }

    #endregion

    // Use this for initialization
	void Start ()
    {
        instance = this;
	}
}
