/*
 * Pulses an object's scale to endScale and back in a loop while it is enabled. Update first waits
 * startDelay, then waits delayBetween while no pulse runs. The completion callback in Anim clears
 * isRunning and the gap timer, so each gap starts only after a pulse ends.
 */
using DG.Tweening;
using UnityEngine;

public class ButtonScaler : MonoBehaviour
{
    [SerializeField]
    private Vector3 startScale;
    [SerializeField]
    private Vector3 endScale;
    [SerializeField]
    private Ease easeIn;
    [SerializeField]
    private Ease easeOut;
    [SerializeField]
    private float duration;
    [SerializeField]
    private float startDelay;
    [SerializeField]
    private float delayBetween;
    
    private float currDelay;
    private float currDelayStart;
    private bool isRunning;
    
    private RectTransform rectImage;
    
    private void Awake()
    {
        rectImage = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Each enable resets the scale and both timers, so the start delay runs again from zero.
    /// </summary>
    private void OnEnable()
    {
        rectImage.localScale = startScale;
        isRunning = false;
        currDelay = 0;
        currDelayStart = 0;
    }

    void Update()
    {
        if (currDelayStart < startDelay)
        {
            currDelayStart += Time.deltaTime;
            return;
        }
        if (isRunning == false)
        {
            currDelay += Time.deltaTime;
            if (currDelay >= delayBetween)
            {
                isRunning = true; 
                Anim();
            }
        }
    }

    private void Anim()
    {
        rectImage.DOScale(endScale, duration).SetEase(easeIn);
        // The return tween is delayed by duration so it begins as the first ends; e.g. duration
        // 0.25 makes each pulse last 0.5 s.
        rectImage.DOScale(startScale, duration).SetDelay(duration).SetEase(easeOut).OnComplete(() =>
        {
            rectImage.localScale = startScale;
            isRunning = false;
            currDelay = 0;
        });
    }
}
