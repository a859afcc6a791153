/*
 * Finds groups of orthogonally connected grid cells whose BottleElements share a generation. Find
 * copies each cell's generation from Grid.instance into genMatrix, then flood-fills from every
 * unvisited cell through FindNeighbor. Each region is split into preview and non-preview cells. A
 * region becomes a Match only when its non-preview cells outnumber its preview cells by more than
 * two. Both matrices are static and reallocated on each call.
 */
using UnityEngine;
using System.Collections;

public static class FindMatch {
    /// <summary>
    /// Visited flags for the flood fill, cleared before scanning.
    /// </summary>
    private static bool[,] wayMatrix;   
    /// <summary>
    /// Generation per cell; -1 marks empty or non-bottle cells, which never join a region.
    /// </summary>
    private static int[,] genMatrix;    

    /// <summary>
    /// Only the four orthogonal neighbours connect, so diagonal cells form separate regions.
    /// </summary>
    private static Pair[] findMatchMask = 
        {
            new Pair(-1, 0), 
			new Pair(1, 0), 
			new Pair(0, -1), 
			new Pair(0, 1)
        };
    public static ArrayList Find() {
        int size = Service.Size;
        wayMatrix = new bool[size, size];
        genMatrix = new int[size, size];
        InitMatrix();
        ArrayList matchGroup = new ArrayList();
        
        RefreshWayMatrix();
        
        for (int x = 0; x < size; ++x) {
            for (int y = 0; y < size; ++y) {
                // Cells already taken by an earlier region are skipped, so each region is reported
                // once.
                if (genMatrix[x, y] != -1 && !wayMatrix[x, y]) {
                    ArrayList matchChain = new ArrayList();
                    ArrayList previewChain = new ArrayList();
                    int generation = genMatrix[x, y];
                    FindNeighbor(generation, new Pair(x, y), matchChain, previewChain);
                    // For example, 4 normal cells and 1 preview cell give 3, which is kept, while
                    // 3 normal cells and 1 preview cell give 2, which is dropped.
                    if (matchChain.Count - previewChain.Count > 2) {
                        matchGroup.Add(new Match(matchChain, previewChain, generation));
                    }
                }
            }
        }
        return matchGroup;
    }
    
    
    private static void FindNeighbor(int generation, Pair current, ArrayList matchChain, ArrayList previewChain) {
        
        // Start cells are never -1, so empty and non-bottle cells always end the recursion here.
        if (wayMatrix[current.x, current.y] || genMatrix[current.x, current.y] != generation) {
            return;
        }
        // The cell is marked before recursing so that neighbours cannot loop back into it.
        wayMatrix[current.x, current.y] = true;
        
        if (Grid.instance[current].element.IsPreview) {
            previewChain.Add(current);
        } else {
            matchChain.Add(current);
        }
        foreach (Pair relativeShift in findMatchMask) {
            Pair shifted = relativeShift + current;
            
            if (Service.IsInRange(shifted)) {
                FindNeighbor(generation, shifted, matchChain, previewChain);
            }
        }
        
        
    }
   
    private static void RefreshWayMatrix() {
        for (int i = 0; i < Service.Size; ++i) {
            for (int j = 0; j < Service.Size; ++j) {
                wayMatrix[i, j] = false;
            }
        }
    }

    private static void InitMatrix() {
        RefreshWayMatrix();
        for (int i = 0; i < Service.Size; ++i) {
            for (int j = 0; j < Service.Size; ++j) {
                if (Grid.instance[i, j].element == null) {
                    genMatrix[i, j] = -1;
                } else if (!(Grid.instance[i, j].element is BottleElement)) {
                    genMatrix[i, j] = -1;
                } else {
                    genMatrix[i, j] = Grid.instance[i, j].element.Generation;   //взять род элемента
                }
            }
        }
    }
}
