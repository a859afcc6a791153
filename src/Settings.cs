/*
 * Subclasses override SetSettings to apply settings once, at the lifecycle callback chosen by
 * when, and the component then destroys itself. OFF runs OffMessege in Awake instead and also
 * destroys the component.
 */
using UnityEngine;

public class Settings : MonoBehaviour {
    public enum WhenEnum
    {
        AWAKE = 0,
        START = 1,
        FIRST_UPDATE = 2,
        FIRST_FIXED_UPDATE = 3,
        FIRST_LATE_UPDATE = 4,
        /// <summary>
        /// MANAGED matches no callback here, so these methods neither apply settings nor destroy
        /// the component.
        /// </summary>
        MANAGED = 5,
        OFF,
    };

    // the settings set immediately or wait for the first update/fixedupdate. 
    public WhenEnum when = WhenEnum.OFF; 

    void Awake()
    {
        if (this.when == WhenEnum.AWAKE)
        {
            this.SetSettings();
            Destroy(this);
        }
        else if (this.when == WhenEnum.OFF)
        {
            this.OffMessege();
            Destroy(this);
        }
    }

    void Start()
    {
        if (this.when == WhenEnum.START)
        {
            this.SetSettings();
            Destroy(this);
        }
    }

    void Update()
    {
        if (this.when == WhenEnum.FIRST_UPDATE)
        {
            // Destroy is deferred to the end of the frame, so this runs only on the first Update.
            this.SetSettings();
            Destroy(this);
        }
    }

    void FixedUpdate()
    {
        if (this.when == WhenEnum.FIRST_FIXED_UPDATE)
        {
            this.SetSettings();
            Destroy(this);
        }
    }

    void LateUpdate()
    {
        if (this.when == WhenEnum.FIRST_LATE_UPDATE)
        {
            this.SetSettings();
            Destroy(this);
        }
    }

    protected virtual void SetSettings() { }
    protected virtual void OffMessege() { }
}
