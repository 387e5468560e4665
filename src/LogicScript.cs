/*
 * Shows the end screens: each method switches on the object assigned for it.
 */
using UnityEngine;

public class LogicScript : MonoBehaviour
{
    public GameObject gameOverScreen, winScreen;

    public void gameOver()
    {
        gameOverScreen.SetActive(true);
    }

    public void win()
    {
        winScreen.SetActive(true);
    }
}
