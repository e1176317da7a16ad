/*
 * Picks an index at random, weighted by the given values.
 */
using UnityEngine;

public static class RandomHelper
{
    public static int Choose(float[] probs)
    {
        float total = 0;

        foreach (float elem in probs)
        {
            total += elem;
        }

        // Example: weights {1, 3} give total 4; a roll of 2.5 is not below 1, becomes 1.5, and is
        // below 3, so index 1 wins.
        float rand = Random.Range(0, total);

        for (int i = 0; i < probs.Length; i++)
        {
            if (rand < probs[i])
            {
                return i;
            }
            else
            {
                rand -= probs[i];
            }
        }

        // Reached when the float roll equals the total; that case counts as the last index.
        return probs.Length - 1;
    }
}
