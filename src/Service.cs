/*
 * Holds shared board state and grid utilities. Refresh copies the grid into an int matrix:
 * occupied cells hold their generation, blocked or creep-way cells hold 0, and free cells hold -1.
 * DFS then floods from a start cell and marks every reachable free cell with the usedCell
 * sentinel, which PathExists and PassabilityMatrix read back. BFS_Path builds its own mask and
 * returns the world positions of a shortest route. ProcessMatches loads a matrix and has
 * MatchProcessing find matches and raise MatchEvent once per match, or tell Game that matches
 * ended. Every refresh and DFS overwrites the static size and matrix, so read a result before the
 * next call.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public static class Service
{
    public const float CELL_HEIGHT = 0.12f;
    
    
#region Events
	/// <summary>
	/// Raised once per match by GenerateMatchEvents; with no subscriber, match processing logs an
	/// error and stops before notifying Game.
	/// </summary>
	public static event EventMatchHandler MatchEvent;
	
	/// <summary>
	/// Both this and markAutoOpenedChest are raised with true by GridFullExam when the board is
	/// full but a chest or creep remains.
	/// </summary>
	public static event Action<bool> openChests;
	public static event Action<bool> markAutoOpenedChest;
#endregion
	
    public static float CellVerticalShift { get { return 0.1f; } }

    
    #region PASS_TEST

    /// <summary>
    /// Value DFS writes into visited cells, distinct from the -1 and 0 used for free and blocked
    /// cells.
    /// </summary>
    private const int usedCell = 1024;
    /// <summary>
    /// size and matrix are shared by every refresh, DFS and passability call, and each refresh
    /// replaces both.
    /// </summary>
    private static int size;
    private static int[,] matrix;
	private static int[,] creepMatrix;
	private static Cell[,] resMatrix;
    public static int Size { get {return size;} }

    /// <summary>
    /// Assumes a square grid: size is the square root of the cell count, so 49 cells give 7. A cell
    /// with a preview counts as free (-1) unless it is blocked or on a creep way.
    /// </summary>
    public static void Refresh(Cell[,] _matrix)
    {
        size = (int)Mathf.Sqrt(_matrix.Length);
        matrix = new int[size, size];
        for (int i = 0; i < size; ++i)
            for (int j = 0; j < size; ++j)
                if (!_matrix[i, j].isEmpty && !_matrix[i, j].hasPreview)
                    matrix[i, j] = _matrix[i, j].element.Generation;
                else if (_matrix[i, j].isBlocked || _matrix[i,j].IsCreepWay)
                    matrix[i, j] = 0;
                else
                    matrix[i, j] = -1;
    }
	
	/// <summary>
	/// Unlike Refresh, previews count as occupied here. Up to three cells at the pattern offsets
	/// from p are then forced to 1 so they block paths; an offset flagged off-board is skipped.
	/// </summary>
	public static void RefreshWithPreviewsForCreepTutorial(Cell[,] _matrix, Pair p, CreepTutorialPattern pat)
	{
		
        size = (int)Mathf.Sqrt(_matrix.Length);
        matrix = new int[size, size];
        for (int i = 0; i < size; ++i)
            for (int j = 0; j < size; ++j)
                if (!_matrix[i, j].isEmpty)
                    matrix[i, j] = _matrix[i, j].element.Generation;
                else if (_matrix[i, j].isBlocked || _matrix[i,j].IsCreepWay)
                    matrix[i, j] = 0;
                else
                    matrix[i, j] = -1;
				
		if (!pat.d1offboard)
			matrix[p.x + pat.delta1.x, p.y + pat.delta1.y] = 1;
		if (!pat.d2offboard)
			matrix[p.x + pat.delta2.x, p.y + pat.delta2.y] = 1;
		if (!pat.d3offboard)
			matrix[p.x + pat.delta3.x, p.y + pat.delta3.y] = 1;
	}
	
	/// <summary>
	/// Copies element by element into a new array, so later DFS writes do not change the caller's
	/// matrix.
	/// </summary>
	private static void Refresh(int[,] _matrix)
    {
        size = (int)Mathf.Sqrt(_matrix.Length);
        matrix = new int[size, size];
        for (int i = 0; i < size; ++i)
            for (int j = 0; j < size; ++j)
                matrix[i, j] = _matrix[i, j];
    }
	/// <summary>
	/// Point x and z are the grid column and row. Each point is flagged on the grid and zeroed in
	/// the current matrix, so the next DFS on this state treats it as blocked; a prior Refresh of
	/// the same size is needed.
	/// </summary>
	public static void AddCreepWay(List<Vector3> pathPoints)
	{
		foreach (var point in pathPoints)
		{
			Grid.instance.grid[(int)point.x, (int)point.z].IsCreepWay = true;
			matrix [(int)point.x, (int)point.z] = 0;
		}
	}
	
	/// <summary>
	/// Clears only the flags within the last refreshed size; the matrix keeps its zeros until the
	/// next Refresh.
	/// </summary>
	public static void ClearCreepWay()
	{
		for (int i = 0; i < size; i++)
			for (int j = 0; j < size; j++)
				Grid.instance.grid[i, j].IsCreepWay = false;
	}
	
    #region Utility Methods
    public static void Swap(ref int a, ref int b)
    {
        int tmp = a;
        a = b;
        b = tmp;
    }
    public static void Swap<T>(ref T a, ref T b)
    {
        T tmp = a;
        a = b;
        b = tmp;
    }
	
	/// <summary>
	/// Ends the level only when the grid is full and holds no chest and no creep; otherwise a full
	/// grid asks listeners to open chests and mark them as auto-opened instead.
	/// </summary>
	public static void GridFullExam ()
	{
		if (Grid.IsGridFull())
		{
			if (!Grid.IsAnyChestOnGrid() && !Grid.IsAnyCreepOnGrid())
				SingletonMonoBehaviour<Game>.Instance.EndLevel();
			else
			{
				//if chest on grid - blow it!
				
				if (openChests != null) 
					openChests (true);
				if (markAutoOpenedChest != null)
					markAutoOpenedChest (true);
			}
		}
		
	}
    
    #endregion
    /// <summary>
    /// Recursive four-way flood fill. The start cell is marked even if it is occupied, so a
    /// bottle's own cell can seed the search, but the fill spreads only into cells equal to -1.
    /// Recursion depth can reach size*size on an open board.
    /// </summary>
    private static void DFS(int i, int j)
    {
        matrix[i, j] = usedCell;

        if (i > 0 && matrix[i - 1, j] == -1) DFS(i - 1, j);
        if (i < size - 1 && matrix[i + 1, j] == -1) DFS(i + 1, j);

        if (j > 0 && matrix[i, j - 1] == -1) DFS(i, j - 1);
        if (j < size - 1 && matrix[i, j + 1] == -1) DFS(i, j + 1);
    }
	
	public static bool IsFromPreviewMatchEvent (ProcessMatchesType type)
	{
		return type == ProcessMatchesType.FROM_PREVIEW;
	}
	
	/// <summary>
	/// Count of match events in flight: set to the number of matches before events are raised and
	/// lowered through MinusMatchesNum.
	/// </summary>
	private static int matchesNum;
	
	public static void MinusMatchesNum()
	{
		--matchesNum;
	}
	public static void SetMatchesNum(int num)
	{
		matchesNum = num;
	}
	public static int GetMatchesNum()
	{
		return matchesNum;
	}
	
    /// <summary>
    /// Order matters: Refresh replaces size and matrix with a copy of _matrix before matches are
    /// searched, and events are generated only after FindMatches has filled the match list.
    /// </summary>
    public static void ProcessMatches(int[,] _matrix, ProcessMatchesType pmType)
    {
        Refresh(_matrix);
        MatchProcessing.FindMatches();
        MatchProcessing.GenerateMatchEvents(pmType);
    }

    #region Path Methods
    public static bool PathExists(int x1, int y1, int x2, int y2)
    {
        return PathExists(new Vector2(x1, y1), new Vector2(x2, y2));
    }
	public static bool PathExistsWithPreviewsForCreepTutorial (int x1, int y1, int x2, int y2, Pair p, CreepTutorialPattern pat)
	{
		// Uses the tutorial refresh, so previews and pattern cells block the route; the target
		// counts as reached only if it is a free (-1) cell or the start itself.
		RefreshWithPreviewsForCreepTutorial(Grid.instance.grid, p, pat);
		DFS(x1, y1);
        return matrix[x2, y2] == usedCell;
	}

    public static bool PathExists(Vector2 a, Vector2 b)
    {
        // The grid is refreshed on every call, so the result reflects the current board; the
        // target must be free to be marked.
        Refresh(Grid.instance.grid);
        DFS((int)a.x, (int)a.y);
        return matrix[(int)b.x, (int)b.y] == usedCell;
    }

    public static bool PathExists(Vector3 a, Vector3 b)
    {
        // Vector3 x maps to the grid column and z to the row; y is ignored.
        return PathExists((int)a.x, (int)a.z, (int)b.x, (int)b.z);
    }

    /// <summary>
    /// True entries are the start cell plus every free cell connected to it; for example, a bottle
    /// at (0,0) with free cells at (0,1) and (1,1) gives true at those three cells.
    /// </summary>
    public static bool[,] PassabilityMatrix(int x, int y)
    {
        Refresh(Grid.instance.grid);
        DFS(x, y);

        return PassabilityMatrix();
    }

    public static bool[,] PassabilityMatrix(Vector2 a)
    {
        return PassabilityMatrix((int)a.x, (int)a.y);
    }

    public static bool[,] PassabilityMatrix(Vector3 a)
    {
        return PassabilityMatrix((int)a.x, (int)a.z);
    }

    /// <summary>
    /// Reads whatever the last DFS left in matrix; after a Refresh with no DFS every entry is
    /// false.
    /// </summary>
    public static bool[,] PassabilityMatrix()
    {
        bool[,] result = new bool[size, size];
        for (int i = 0; i < size; ++i)
            for (int j = 0; j < size; ++j)
                result[i, j] = matrix[i, j] == usedCell;

        return result;
    }

    public static Vector3[] BFS_Path(Vector3 v1, Vector3 v2)
    {
        // Returns world positions ordered from start to target, or an empty array when no route
        // exists.
        return BFS_Path((int)v1.x, (int)v1.z, (int)v2.x, (int)v2.z, Grid.instance.grid).ToArray(typeof(Vector3)) as Vector3[];
    }

    /// <summary>
    /// Breadth-first search over its own mask, so the shared matrix is untouched. A mask entry is
    /// true for empty or previewed cells that are not blocked or on a creep way, and it is cleared
    /// when the cell is queued. The target must itself be passable to be found.
    /// </summary>
    public static ArrayList BFS_Path(int x1, int y1, int x2, int y2, Cell[,] grid)
    {
        ArrayList path = new ArrayList();
        int gridSize = Mathf.RoundToInt(Mathf.Sqrt(grid.Length));

        bool[,] passable = new bool[gridSize, gridSize];
        for (int i = 0; i < gridSize; ++i)
            for (int j = 0; j < gridSize; ++j)
            {
                passable[i, j] = grid[i, j].isEmpty || grid[i, j].hasPreview;
                if (grid[i, j].isBlocked || grid[i, j].IsCreepWay)
                    passable[i, j] = false;
            }

        Pair[,] prevPair = new Pair[gridSize, gridSize];
        Queue qu = new Queue();

        qu.Enqueue(new Pair(x1, y1));
        passable[x1, y1] = true;

        while (qu.Count > 0)
        {
            Pair p = (Pair)qu.Dequeue();

            for (int i = -1; i < 2; i += 2)
                for (int j = 0; j < 2; ++j)
                {
                    // For i in {-1,1} and j in {0,1}, the offset is (i*(j^1), i*j), giving
                    // neighbours in the order (-1,0), (0,-1), (1,0), (0,1).
                    Pair newP = new Pair(p.x + i * (j ^ 1), p.y + i * j);
                    if (newP.x < gridSize && newP.x >= 0 && newP.y < gridSize && newP.y >= 0 && passable[newP.x, newP.y])
                    {
                        // The path is built backwards (target, current cell, predecessors, start)
                        // and then reversed. When the current cell is the start, only the target
                        // and start are added, so an adjacent move gives [start, target].
                        if (newP.x == x2 && newP.y == y2)
                        {

                            path.Add(grid[x2, y2].transform.position);
                            path.Add(grid[p.x, p.y].transform.position);
                            if (p.x != x1 || p.y != y1)
                            {
                                Pair curr = prevPair[p.x, p.y];
                                while (curr.x != x1 || curr.y != y1)
                                {
                                    path.Add(grid[curr.x, curr.y].transform.position);
                                    curr = prevPair[curr.x, curr.y];
                                }
                                path.Add(grid[x1, y1].transform.position);

                            }
                            path.Reverse();
                            return path;
                        }
                        if (passable[newP.x, newP.y])
                        {
                            qu.Enqueue(newP);
                            prevPair[newP.x, newP.y] = p;
                            passable[newP.x, newP.y] = false;
                        }
                    }
                }
        }

        // Empty when the target was never reached.
        return path;
    }

    /// <summary>
    /// Same search, but the caller's mask is used and changed in place, with visited cells set to
    /// false. Bounds come from the last refreshed size, and an adjacent target is accepted whatever
    /// its mask value.
    /// </summary>
    public static ArrayList BFSMatch_Path(int x1, int y1, int x2, int y2, Cell[,] grid, bool[,] matrixMask)
    {
        ArrayList path = new ArrayList();
        Pair[,] prevPair = new Pair[size, size];
        Queue qu = new Queue();

        qu.Enqueue(new Pair(x1, y1));
        matrixMask[x1, y1] = true;

        while (qu.Count > 0)
        {
            Pair p = (Pair)qu.Dequeue();

            for (int i = -1; i < 2; i += 2)
                for (int j = 0; j < 2; ++j)
                {
                    Pair newP = new Pair(p.x + i * (j ^ 1), p.y + i * j);
                    if (newP.x < size && newP.x >= 0 && newP.y < size && newP.y >= 0)
                    {
                        if (newP.x == x2 && newP.y == y2)
                        {
                            path.Add(grid[x2, y2].transform.position);
                            path.Add(grid[p.x, p.y].transform.position);
                            if (p.x != x1 || p.y != y1)
                            {
                                Pair curr = prevPair[p.x, p.y];
                                while (curr.x != x1 || curr.y != y1)
                                {
                                    path.Add(grid[curr.x, curr.y].transform.position);
                                    curr = prevPair[curr.x, curr.y];
                                }
                                path.Add(grid[x1, y1].transform.position);

                            }
                            path.Reverse();
                            return path;
                        }
                        if (matrixMask[newP.x, newP.y])
                        {
                            qu.Enqueue(newP);
                            prevPair[newP.x, newP.y] = p;
                            matrixMask[newP.x, newP.y] = false;
                        }
                    }
                }
        }

        return path;
    }
    #endregion //Path Methods

    /// <summary>
    /// Checks against Grid.instance.size, not the size from the last Refresh.
    /// </summary>
    public static bool IsInRange(int x, int y)
    {
        return x >= 0 && x < Grid.instance.size && y >= 0 && y < Grid.instance.size;
    }

    public static bool IsInRange(Pair pair)
    {
        return IsInRange(pair.x, pair.y);
    }

    #region MatchProcessing
    public static class MatchProcessing
    {
        /// <summary>
        /// Replaced on every FindMatches call and read by GenerateMatchEvents.
        /// </summary>
        public static ArrayList matches = new ArrayList();
		
        /// <summary>
        /// Every BottleElement in a found chain gets SetUnTouchable; elements of other types in a
        /// chain are skipped.
        /// </summary>
        public static void FindMatches()
        {
            matches = FindMatch.Find();
			
			foreach (Match m in matches)
			{
				foreach (Pair pair in m.chain)
				{
					if (Grid.instance[pair].element as BottleElement != null)
					{
						(Grid.instance[pair].element as BottleElement).SetUnTouchable();	
					}
				}
				
			}
			
        }

        /// <summary>
        /// Without a MatchEvent subscriber, it logs and returns without calling MatchesEnded. The
        /// match count is set before any event fires, so listeners start from the full count.
        /// Previews are sent with each event only for non-preview processing; for FROM_PREVIEW, the
        /// match's preview list is cleared and an empty list is sent. With no matches,
        /// Game.MatchesEnded is called directly.
        /// </summary>
        public static void GenerateMatchEvents(ProcessMatchesType pmType)
        {
            if (Service.MatchEvent == null)
            {
                Debug.LogError("Match Event == null");
                return;
            }
			List<Match> matchList = new List<Match>();
			
			for (int i = 0; i < matches.Count; ++i)
            {
				 Match m = matches[i] as Match;
				matchList.Add(m);
				foreach (Pair pair in m.chain)
				{
					(Grid.instance[pair].element as BottleElement).SetUnTouchable();
				}
				
            }
			
			Service.SetMatchesNum(matchList.Count);
			
			foreach (Match m in matchList)
			{
				Pair lastModifiedElementPair = GetLastModifiedElement(m.chain);
			
                ArrayList previews = new ArrayList();

                if (!Service.IsFromPreviewMatchEvent(pmType))
                    previews = m.previews;
                else
                    m.previews.Clear();

                Service.MatchEvent(null, new EventMatchArgs(m.chain, previews, m.generation, lastModifiedElementPair));
			}
			
			if(matchList.Count == 0)
				SingletonMonoBehaviour<Game>.Instance.MatchesEnded(pmType);	
            
        }

        /// <summary>
        /// Picks the chain element with the highest LastModifiedTurn, keeping the earliest on ties,
        /// so turns 3, 5, 5 select the second. The chain must be non-empty.
        /// </summary>
        private static Pair GetLastModifiedElement(ArrayList chain)
        {
            BasicElement lastModifiedElement = Grid.instance[(Pair)chain[0]].element;
            for (int i = 1; i < chain.Count; ++i)
            {
                BasicElement element = Grid.instance[(Pair)chain[i]].element;
                if (lastModifiedElement.LastModifiedTurn < element.LastModifiedTurn)
                    lastModifiedElement = element;
            }

            return new Pair(lastModifiedElement.gameObject);
        }
    }

    #endregion //MatchProcessing
    #endregion //PASS_TEST

    #region Unity specific
    public static int IOsVersion
    {
        get
        {
            return 0;
        }
    }
    #endregion

	/// <summary>
	/// Prefix sums turn weights into ranges. A value is drawn from 0 to the total inclusive, and
	/// the first index whose sum reaches it wins. For weights [2,0,3] the sums are [2,2,5]: values
	/// 0-2 pick index 0 and values 3-5 pick index 2, so the zero weight is never chosen and the
	/// first entry gets one extra outcome. The list must not be empty.
	/// </summary>
	public static int GetRandomIndexFromWeightList(List<int> source)
	{
		int[] prefSum = new int[source.Count];
		prefSum[0] = source[0];
		for (int i = 1; i < source.Count; i++)
			prefSum[i] = prefSum[i - 1] + source[i];
		
		int value = UnityEngine.Random.Range (0, prefSum[source.Count - 1] + 1);
		int j = 0;
		for (; value > prefSum[j]; j++);

		return j;
	}
}
