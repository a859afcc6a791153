/*
 * Holds tile positions and merges them with other presets into one array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TilesPreset : MonoBehaviour 
{
    public Pair[] tiles;

    public Pair[] Add(params TilesPreset[] right)
    {
        List<Pair> set = new List<Pair>();

        foreach (Pair pair in this.tiles)
        {
            set.Add(pair);
        }

        for (int i = 0; i < right.Length; i++)
        {
            foreach (Pair pair in right[i].tiles)
            {
                // Tiles from the other presets are skipped when Pair equality finds them already
                // present; duplicates within this preset's own array are kept.
                if (!set.Contains(pair))
                    set.Add(pair);
            }
        }

        return set.ToArray();
    }
}
