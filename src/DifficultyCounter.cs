/*
 * Estimates how hard the board is and plots that estimate in the editor. CountDifficulty scores
 * each cell of the 6 by 6 grid and scales the total by how many bottle generations are present.
 * OnTurn appends one slot per turn, which CountDifficulty fills, plus a running average of the
 * last ten scores. The coroutine recomputes every 0.2 seconds after a four-second wait until end
 * is set, and OnDrawGizmos draws both series.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DifficultyCounter : MonoBehaviour
{
    public int previewDifficulty = 5;
    public int elementDifficulty = 20;
    public int creepDifficulty = 50;
    public int lockedElementBonus = 20;
    public int frozenElementBonus = 15;
    public int blockedTileDifficulty = 80;
    public int chainElementPenalty = 7;

    public float genetationCountKoef = 0.1f;

    /// <summary>
    /// Grid side length assumed by every loop here.
    /// </summary>
    int size = 6;
    /// <summary>
    /// Base of the logarithm applied to the generation count.
    /// </summary>
    float logBase = 3.0f;

    int difficulty = 0;
    bool end = false;

    float height = 5.0f;

    List<int> values = new List<int>();
    List<int> middleValues = new List<int>();

    void Start()
    {
        end = true;
        Destroy(gameObject);

        Game.turn += OnTurn;
        Game.onGameEnd += OnEnd;

        StartCoroutine(UpdateDifficulty());
    }

    private void OnTurn()
    {
        // Placeholder slots; CountDifficulty overwrites the last of each with the real values.
        values.Add(0);
        middleValues.Add(MiddleDifficultyOfLasElements(10));

        CountDifficulty();
    }
    void CountDifficulty()
    {
        difficulty = 0;
        for (int i = 0; i < size; i++)
            for (int j = 0; j < size; j++)
            {
                Cell c = Grid.instance[i, j];
                if (c.isEmpty) continue;

                // Order matters: a preview counts as a preview even if the cell also holds a creep
                // or is blocked. Example: a frozen element that is not locked and has two
                // same-generation neighbours scores 20 + 15 - 2*7 = 21.
                if (c.hasPreview)
                    difficulty += previewDifficulty;
                else
                    if (c.HasCreep)
                        difficulty += creepDifficulty;
                    else
                        if (c.isBlocked)
                            difficulty += blockedTileDifficulty;
                        else
                        {
                            difficulty += elementDifficulty;
                            // A locked element gets this bonus and skips the frozen bonus and the
                            // neighbour penalty.
                            if (LockedElement(i, j))
                            {
                                difficulty += lockedElementBonus;
                            }
                            else
                            {
                                if (Grid.instance[i, j].element is BottleElement && (Grid.instance[i, j].element as BottleElement).isFrozen)
                                {
                                    difficulty += frozenElementBonus;
                                }

                                difficulty -= PairElementCount(i, j) * chainElementPenalty;
                            }
                        }
            }

        // Example: a sum of 100 with 3 generations adds int(0.1 * 100 * 1) = 10, giving 110. One
        // generation adds nothing, since log3(1) is 0.
        difficulty += (int)(genetationCountKoef * difficulty * Mathf.Log(CountOfGenerationsOnGrid(), logBase));

        if (values.Count != 0)
        {
            values[values.Count - 1] = difficulty;
            middleValues[middleValues.Count - 1] = MiddleDifficultyOfLasElements(10);
        }
    }

    /// <summary>
    /// True when a bottle of the given generation exists that is not a preview, lies on neither row
    /// x nor column y, is more than two steps away by Manhattan distance, and can be reached by a
    /// path.
    /// </summary>
    bool MatchAvailable(int x, int y, int generation)
    {
        for (int i = 0; i < size; i++)
            for (int j = 0; j < size; j++)
            {
                Cell c = Grid.instance[i, j];
                if (x != i && y != j && c.element != null && !c.hasPreview && c.element is BottleElement && Mathf.Abs(x - i) + Mathf.Abs(y - j) > 2 && c.element.Generation == generation && Service.PathExists(i, j, x, y)) return true;
            }
        return false;
    }
    IEnumerator UpdateDifficulty()
    {
        yield return new WaitForSeconds(4);
        while (!end)
        {
            CountDifficulty();
            yield return new WaitForSeconds(0.2f);
        }
    }
    void OnDrawGizmos()
    {
        // Plot scale: 0.01 units per difficulty point and 0.25 units per turn, drawn at height 5.
        float verKoef = 0.01f;
        float horKoef = 0.25f;

        float verLine = MaxDifficulty() * verKoef;
        float horLine = horKoef * middleValues.Count;

        Gizmos.color = Color.gray;
        Gizmos.DrawCube(new Vector3(horLine / 2, height - 0.02f, verLine / 2), new Vector3(horKoef * middleValues.Count, 0.01f, verLine));

        Gizmos.color = Color.cyan;
        DrawListOfValues(values, verKoef, horKoef);
        Gizmos.color = Color.yellow;
        DrawListOfValues(middleValues, verKoef, horKoef);

        // Red lines mark the maximum level and the zero level.
        Gizmos.color = Color.red;
        Gizmos.DrawLine(new Vector3(0, height, verLine), new Vector3((values.Count - 1) * horKoef, height, verLine));
        Gizmos.DrawLine(new Vector3(0, height, 0), new Vector3((values.Count - 1) * horKoef, height, 0));
    }
    void DrawListOfValues(List<int> list, float koef, float horKoef)
    {
        for (int i = 0; i < list.Count - 1; i++)
            Gizmos.DrawLine(new Vector3(i * horKoef, height, list[i] * koef), new Vector3((i + 1) * horKoef, height, list[i + 1] * koef));
    }
    int MiddleDifficulty()
    {
        int val = 0;
        foreach (int v in values)
            val += v;

        return values.Count == 0 ? 0 : val / values.Count;
    }
    int MaxDifficulty()
    {
        // Starts at 0, so scores that are all negative give 0.
        int val = 0;
        foreach (int v in values)
            val = Mathf.Max(val, v);
        return val;
    }
    int CountOfGenerationsOnGrid()
    {
        // Flags which generations are present; each generation must be below 100 to index this
        // array.
        int[] countOfTypes = new int[100];
        for (int i = 0; i < size; i++)
            for (int j = 0; j < size; j++)
                if (Grid.instance[i, j].element != null && Grid.instance[i, j].element is BottleElement)
                {
                    countOfTypes[Grid.instance[i, j].element.Generation] = 1;
                }

        int quantity = 0;
        foreach (int c in countOfTypes)
            quantity += c;

        return quantity;
    }
    void OnEnd()
    {
        Game.turn -= OnTurn;
        Game.onGameEnd -= OnEnd;
        end = true;
    }
    /// <summary>
    /// Averages the last values, at most count of them, with integer division. Values 10, 20, 30
    /// give 20, and an empty list gives 0.
    /// </summary>
    int MiddleDifficultyOfLasElements(int count)
    {
        int val = 0;
        int i = 1;
        for (; i <= count && values.Count - i >= 0; i++)
            val += values[values.Count - i];
        return i == 1 ? 0 : val / (i - 1);
    }
    int PairElementCount(int i, int j)
    {
        int generation = Grid.instance[i, j].element.Generation;

        int count = 0;
        // All eight neighbours are checked, diagonals included.
        Pair[] pairs = new Pair[] { new Pair(-1, 0), new Pair(0, 1), new Pair(1, 0), new Pair(0, -1), new Pair(-1, -1), new Pair(-1, 1), new Pair(1, 1), new Pair(1, -1) };

        foreach (Pair p in pairs)
            if (Service.IsInRange(i + p.x, j + p.y) && !Grid.instance[i + p.x, j + p.y].isEmpty && Grid.instance[i + p.x, j + p.y].element.Generation == generation)
                count++;

        return count;
    }
    /// <summary>
    /// True when every in-range orthogonal neighbour is occupied; an edge cell checks only the
    /// sides that exist.
    /// </summary>
    bool LockedElement(int i, int j)
    {
        Pair[] pairs = new Pair[] { new Pair(-1, 0), new Pair(0, 1), new Pair(1, 0), new Pair(0, -1) };

        foreach (Pair p in pairs)
            if (Service.IsInRange(i + p.x, j + p.y) && Grid.instance[i + p.x, j + p.y].isEmpty)
                return false;
        return true;
    }
}
