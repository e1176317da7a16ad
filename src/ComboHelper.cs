/*
 * Returns a Fibonacci-style combo value: 10, 10, 20, 30, 50 for numCombo 0 to 4.
 */
using UnityEngine;

public static class ComboHelper
{
    public static int ComboFibonacci(int numCombo)
    {
        int i = 0;
        int j = 10;
        for (int k = 0; k < numCombo + 1; k++)
        {
            int temp = i;
            i = j;
            j += temp;
        }
        return i;
    }
}
