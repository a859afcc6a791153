/*
 * Holds one level's tuning as serialized data and answers spawn questions for the current turn.
 * The bottle, creep and negative turn tables are scanned in order against Game's currentTurn to
 * pick the active entry. TryGetOverridePoint counts free grid cells to decide whether a fixed
 * spawn value applies instead.
 */
using UnityEngine;

[System.Serializable]
public class Level : MonoBehaviour
{
	/// <summary>
	/// A point applies when the grid has no more than FreeCells free cells, and SpawnValue is then
	/// returned.
	/// </summary>
	[System.Serializable]
	public class SpawnOverridePoint
	{
		[SerializeField]
		public int FreeCells;
		[SerializeField]
		public int SpawnValue;
	}

    [SerializeField]
    public BottleSpawnChancesByTurns[] bottleSpawnChancesByTurns;
	[SerializeField]
    public CreepSpawnChancesByTurns[] creepSpawnChancesByTurns;
    [SerializeField]
    public NegativesSpawnChancesByTurns[] negativesSpawnChancesByTurns;
    [SerializeField]
    public SpawnOverridePoint[] spawnOverridePoints;

	public int maxInstantiateGrade;
	public int maxGradeAtLevel;
	public float minTimeForLastChance;
	public int minFreeCellForLastChance;

	public int creepSpawnAfterDeathCooldown = 3;
	public int creepTurnsBeforeDie = 3;
	public int minFreeCellsCountForCreepSpawn = 3;
	public float levelTime = 300f;
	
	public int PlayerLevelToStartSpawnCreeps = 4;
	public int PlayerLevelToStartFreezeBottles= 2;

    [System.Serializable]
    public class BottleSpawnChancesByTurns
    {
        [SerializeField]
        public int Turn;
        [SerializeField]
        public int InstantiationQuantityWithoutMatch;
        [SerializeField]
        public int InstantiationQuantityWithMatch;
        [SerializeField]
        public int[] ChancesPerBottle;
    }
	[System.Serializable]
    public class CreepSpawnChancesByTurns
    {
        [SerializeField]
        public int Turn;
        [SerializeField]
        public int[] ChancesPerQuantity;
    }
    [System.Serializable]
    public class NegativesSpawnChancesByTurns
    {
        [System.Serializable]
        public class NegativesChanceByType
        {
            [SerializeField]
            public NegativesType type;
            [SerializeField]
            public int chance;
        }

        [SerializeField]
        public int MaxNegativesQuantity;
        [SerializeField]
        public int Turn;
        [SerializeField]
        public float NegativesChance;
        [SerializeField]
        public NegativesChanceByType[] Negatives;
    }

    public string Title { get { return this.gameObject.name; } }
    /// <summary>
    /// Reads as the smaller of the two limits. The setter writes only maxInstantiateGrade, so
    /// setting 6 with maxGradeAtLevel 4 reads back as 4.
    /// </summary>
    public int MaxInstantiateGrade { get { return Mathf.Min(maxInstantiateGrade, maxGradeAtLevel); } set { maxInstantiateGrade = value; } }

	/// <summary>
	/// A free cell is empty and not blocked. Points are checked in array order, and the first whose
	/// FreeCells is at least the free count wins: with a point {FreeCells 5, SpawnValue 2}, 4 free
	/// cells return true with 2, and 6 free cells return false with 0.
	/// </summary>
	public bool TryGetOverridePoint(out int valueToOverride)
	{
		int freeCells = 0;
		
		var cells = Grid.instance.grid;
		for (int i = 0; i < cells.GetLength(0); ++i)
		{
			for (int j = 0; j < cells.GetLength(1); ++j)
			{
				Cell cell = cells[i, j];
				if (cell.isEmpty && !cell.isBlocked)
					++freeCells;
			}
		}
		
		for (int i = 0; i < spawnOverridePoints.Length; ++i)
		{
			if (spawnOverridePoints[i].FreeCells >= freeCells)
			{
				valueToOverride = spawnOverridePoints[i].SpawnValue;
				Debug.Log("using overridePoint");
				
				return true;
			}
				
		}
		
		valueToOverride = 0;
		return false;
	}

    /// <summary>
    /// Each lookup returns the entry before the first one whose Turn is at least currentTurn. With
    /// Turns 0, 10, 20, turn 15 stops at 20 and returns the Turn 10 entry, and turn 10 returns the
    /// Turn 0 entry. Arrays are read in order and must be non-empty.
    /// </summary>
    public NegativesSpawnChancesByTurns GetNegativeSpawnChancesByTurns()
    {
        for (int i = 0; i < negativesSpawnChancesByTurns.Length; ++i)
        {
            if (SingletonMonoBehaviour<Game>.Instance.currentTurn <= negativesSpawnChancesByTurns[i].Turn)
            {
                if (i > 0)
                    return negativesSpawnChancesByTurns[i - 1];
                else
                    return negativesSpawnChancesByTurns[i];
            }
        }
        return negativesSpawnChancesByTurns[negativesSpawnChancesByTurns.Length - 1];
    }
    public BottleSpawnChancesByTurns GetBottleSpawnChancesByTurns()
    {
        for (int i = 0; i < bottleSpawnChancesByTurns.Length; ++i)
        {
            if (SingletonMonoBehaviour<Game>.Instance.currentTurn <= bottleSpawnChancesByTurns[i].Turn)
            {
                if (i > 0)
                    return bottleSpawnChancesByTurns[i - 1];
                else
                    return bottleSpawnChancesByTurns[i];
            }
        }
        return bottleSpawnChancesByTurns[bottleSpawnChancesByTurns.Length - 1];
    }
    public CreepSpawnChancesByTurns GetCreepSpawnChancesByTurns()
    {
        for (int i = 0; i < creepSpawnChancesByTurns.Length; ++i)
        {
            if (SingletonMonoBehaviour<Game>.Instance.currentTurn <= creepSpawnChancesByTurns[i].Turn)
            {
                if (i > 0)
                    return creepSpawnChancesByTurns[i - 1];
                else
                    return creepSpawnChancesByTurns[i];
            }
        }
        return creepSpawnChancesByTurns[creepSpawnChancesByTurns.Length - 1];
    }
}
