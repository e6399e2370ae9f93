/*
 * Holds one side's characters, its size and total hp; Reset empties all three.
 */
using System.Collections.Generic;

public sealed class Team
{
    public List<Character> Players = new List<Character>();
    public int Size;
    public float TotalHp;

    public void Reset()
    {
        Players.Clear();
        Size = 0;
        TotalHp = 0;
    }
}
