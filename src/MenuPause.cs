/*
 * Pauses the game by setting Time.timeScale to zero in pausetime.
 */
using UnityEngine;

public class MenuPause : MonoBehaviour {
    void pausetime()
    {
            Time.timeScale = 0;

    }

}
