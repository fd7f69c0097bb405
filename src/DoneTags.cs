/*
 * Shared tag name constants, so code that compares or looks up tags can use one spelling instead
 * of repeating literals.
 */
using UnityEngine;

public class DoneTags : MonoBehaviour
{
    public const string player = "Player";
    public const string alarm = "AlarmLight";
    public const string siren = "Siren";
    public const string gameController = "GameController";
    public const string mainLight = "MainLight";
    public const string fader = "Fader";
    public const string enemy = "Enemy";
}
