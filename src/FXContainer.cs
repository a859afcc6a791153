/*
 * Serves as a scene-wide registry of effect prefabs. The prefabs are assigned in the Inspector,
 * and other scripts reach them through the static instance set in Awake. Most sit in private
 * serialized fields behind read-only properties, while the public fields declared after them can
 * also be reassigned by any script.
 */
using UnityEngine;

public class FXContainer : MonoBehaviour
{
    [SerializeField]
    GameObject moveTrail;

    [SerializeField]
    GameObject dynamite;

    [SerializeField]
    GameObject dynamiteDown;

    [SerializeField]
    GameObject wave;

    [SerializeField]
    GameObject smallExplosion;

    [SerializeField]
    GameObject cellUpDown;

    [SerializeField]
    GameObject lightningGlow;

    [SerializeField]
    GameObject selectFX;

    [SerializeField]
    GameObject notSelectFX;

    [SerializeField]
    GameObject crystalsX2;

    [SerializeField]
    GameObject crystalsX3;

    [SerializeField]
    GameObject crystalsX4;

    [SerializeField]
    GameObject crystalsX5;

    public GameObject crystalEmmiter;
    public GameObject creepStart;
    /// <summary>
    /// Offset for the creep start effect; it stays zero unless set in the Inspector.
    /// </summary>
    public Vector3 creepStartFXShift = Vector3.zero;
    public GameObject frozenElementFX;
    public GameObject downCreep;

    #region Public properties

    /// <summary>
    /// Each property returns the stored reference unchanged; LightAbility, for one, instantiates
    /// LightningGlow from here.
    /// </summary>
    public GameObject MoveTrail
    {
        get { return moveTrail; }
    }

    public GameObject Dynamite
    {
        get { return dynamite; }
    }

    public GameObject DynamiteDown
    {
        get { return dynamiteDown; }
    }

    public GameObject Wave
    {
        get { return wave; }
    }

    public GameObject SmallExplosion
    {
        get { return smallExplosion; }
    }

    public GameObject CellUpDown
    {
        get { return cellUpDown; } 
    }

    public GameObject LightningGlow
    {
        get { return lightningGlow; }
    }

    public GameObject SelectFX
    {
        get { return selectFX; } 
    }

    public GameObject NotSelectFX
    {
        get { return notSelectFX; }
    }

    public GameObject CrystalsX2
    {
        get { return crystalsX2; }
    }

    public GameObject CrystalsX3
    {
        get { return crystalsX3; }
    }

    public GameObject CrystalsX4
    {
        get { return crystalsX4; }
    }

    public GameObject CrystalsX5
    {
        get { return crystalsX5; }
    }

    #endregion

    /// <summary>
    /// The container awakened last wins: if several exist, this field holds the one whose Awake ran
    /// last.
    /// </summary>
    public static FXContainer instance;

	// Awake, not Start: other objects read instance from their own Awake/Start
	void Awake ()
    {
        instance = this;
	}
}
