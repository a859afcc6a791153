/*
 * Keeps four arrays of glow prefabs on an object that survives scene loads, and makes the newest
 * copy the shared instance.
 */
using UnityEngine;

public class GlowContainer : MonoBehaviour
{
    [SerializeField]
    GameObject[] simpleGlow;

    [SerializeField]
    GameObject[] multiGlow;

    [SerializeField]
    GameObject[] simpleExplosionGlow;

    [SerializeField]
    GameObject[] multiExplosionGlow;

    public static GlowContainer instance;

    #region Public properties

    public GameObject[] SimpleGlow
    {
        get { return simpleGlow; }
    }

    public GameObject[] MultiGlow
    {
        get { return multiGlow; }
    }

    public GameObject[] SimpleExplosionGlow
    {
        get { return simpleExplosionGlow; }
    }

    public GameObject[] MultiExplosionGlow
    {
        get { return multiExplosionGlow; }
    }

    #endregion

	// Use this for initialization
	void Start ()
    {
        // When a later scene brings its own copy, the earlier instance's object is destroyed and
        // replaced, so only one copy remains.
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
	}
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
