/*
 * Publishes the most recently awakened menu as a static Instance.
 */
using UnityEngine;

public class GameMenu : MonoBehaviour
{
    public static GameMenu Instance;

    private void Awake()
    {
        Instance = this;
    }
}
