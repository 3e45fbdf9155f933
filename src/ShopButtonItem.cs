/*
 * Shop entry button whose background is shown or hidden after a delay by separate coroutines;
 * clicking it only writes a log message.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using DG.Tweening;
using System.Collections.Generic;

public class ShopButtonItem : MonoBehaviour
{
    [SerializeField] private TMPro.TextMeshPro textNumber = null;

    [SerializeField] private tk2dSlicedSprite sprBg = null;

    private int number = 0;
    private int stage = 0;

    private string bonusPath;

    public void Init(int number, int stage, string bonusPath = "")
    {

    }

    public void Init(int number, string label, float positionY, int stage, string bonusPath = "")
    {

    }

    public void Show(float delay)
    {
        StartCoroutine(ShowCoroutine(delay));
    }

    public void Hide(float delay)
    {
        StartCoroutine(HideCoroutine(delay));
    }

    /// <summary>
    /// After the delay only the background sprite is activated; the text field is not touched by
    /// Show or Hide.
    /// </summary>
    private IEnumerator ShowCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        sprBg.gameObject.SetActive(true);
    }

    private IEnumerator HideCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        sprBg.gameObject.SetActive(false);
    }

    public void OnClicked()
    {
        Debug.Log("Item Clicked");
    }
}
