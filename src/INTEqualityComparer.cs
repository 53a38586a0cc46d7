/*
 * Compares ints by value and uses each int as its own hash code.
 */
using System.Collections.Generic;

public class INTEqualityComparer : IEqualityComparer<int>
{
    public bool Equals(int a, int b)
    {
        return a == b;
    }
    public int GetHashCode(int w)
    {
        return w;
    }
}
