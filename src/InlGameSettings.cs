using UnityEngine;

/// <summary>
/// Game settings asset, loaded from Resources/inlogic by DataController.LoadGameSettings.
/// versionCode is the save format version: older saves are upgraded to it at load.
/// </summary>
public class InlGameSettings : ScriptableObject
{
    public int versionCode;

    //gameplay tuning read by the game controllers goes below
    // seconds a thrown dot takes to reach the circle
    public float flightTime = 0.1f;
    // endless: the circle's speed grows by this share of its level speed per dot stuck, up to endlessSpeedMax times
    public float endlessSpeedStep = 0.01f;
    public float endlessSpeedMax = 2f;
}
