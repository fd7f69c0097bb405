/*
 * Keeps game state in static fields that AIPoliceCarScript reads. Start clears the started and
 * over flags, and the public setters set the wanted level, start and game over.
 */
using System;
using UnityEngine;

[Serializable]
public class GameManagerJS : MonoBehaviour
{
    public static int globalWantedLevel;
    public static bool gameStarted;
    public static bool gameOver;
    public virtual void Start()
    {
        gameStarted = false;
        gameOver = false;
    }

    public virtual void Update()
    {
    }

    public virtual void SetWantedLevel(int wantedLevel)
    {
        globalWantedLevel = wantedLevel;
    }

    public virtual void SetGameStart()
    {
        gameStarted = true;
    }

    public virtual void SetGameOver()
    {
        gameOver = true;
    }
}
