/*
 * Keeps a death counter in PlayerPrefs; reads default to 0, and AddDead writes back the read value
 * plus one.
 */
using UnityEngine;

public class DeadController  {

    private static string _nameCountDeadPrefs = "count_dead_for_game";

    public static int GetCountDead()
    {
        return PlayerPrefs.GetInt(_nameCountDeadPrefs, 0);
    }

    public static void AddDead()
    {
        SetCountDead(GetCountDead() + 1);
    }

    public static void SetCountDead(int count)
    {
        PlayerPrefs.SetInt(_nameCountDeadPrefs, count);
    }
}
