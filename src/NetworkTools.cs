using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Watches the internet connection once a second and tells the listeners when it comes or goes.
/// The watching is paused during play (ScreenManager.changeScreen).
/// </summary>
public class NetworkTools : MonoBehaviour
{
    public static NetworkTools i { get; private set; }

    public Action onInternetEnabled;
    public Action onInternetDisabled;

    [SerializeField] private float checkInterval = 1f;

    private bool internet;
    private bool started;
    private Coroutine checkCoroutine;

    /// <summary>
    /// Connection state as last checked.
    /// </summary>
    public bool INTERNET
    {
        get { return internet; }
    }

    private void Awake()
    {
        // Only the first instance stays; a later one destroys its whole GameObject.
        if (i != null && i != this)
        {
            Destroy(gameObject);
            return;
        }
        i = this;
        // Read without firing the events, so listeners hear only of later changes.
        internet = IsReachable();
    }

    public void StartNetworkAndTimeCheck()
    {
        started = true;
        RestartChecking();
    }

    public void PauseNetworkTools()
    {
        if (checkCoroutine != null)
        {
            StopCoroutine(checkCoroutine);
            checkCoroutine = null;
        }
    }

    public void ResumeNetworkTools()
    {
        // Does nothing until StartNetworkAndTimeCheck has run once.
        if (started)
        {
            RestartChecking();
        }
    }

    private void RestartChecking()
    {
        // Stops any running loop first, so two loops never run at once.
        PauseNetworkTools();
        // Checks at once, then every checkInterval seconds.
        CheckConnection();
        checkCoroutine = StartCoroutine(CheckLoop());
    }

    private IEnumerator CheckLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(checkInterval);
            CheckConnection();
        }
    }

    private void CheckConnection()
    {
        bool reachable = IsReachable();
        // Events fire only when the state flips.
        if (reachable == internet)
        {
            return;
        }

        internet = reachable;
        Debug.Log("NetworkTools :: internet " + (internet ? "enabled" : "disabled"));
        if (internet)
        {
            if (onInternetEnabled != null) onInternetEnabled();
        }
        else
        {
            if (onInternetDisabled != null) onInternetDisabled();
        }
    }

    private static bool IsReachable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
