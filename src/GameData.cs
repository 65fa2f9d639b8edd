/*
 * An empty class with only a parameterless constructor.
 */
using UnityEngine;

public class GameData
{
    public GameData ()
    {
    }
}
