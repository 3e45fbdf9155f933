/*
 * Shows a five-star rating prompt. Each star button calls SetStars, which records the count and
 * redraws the sprites, and OK saves the count with PlayerPrefs before reporting a result through
 * onClickAction. Show resets to zero stars, pops the stars in by scale, then starts an endless
 * alpha pulse. Every fade tween carries id 432, so the first star tap kills that pulse before
 * running its own short blink.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class RateDialog : BaseDialog
{
    [SerializeField]
    private tk2dBaseSprite[] sprStars;

    private int stars;

    public override void SetMessage(string message)
    {
    }

    public override void SetTitle(string title)
    {
    }

    #region Buttons

    private void OnBackPressed()
    {
        onClickAction.Invoke(ResultState.Negative);
    }

    private void OnOkPressed()
    {
        PlayerPrefs.SetInt(Keys.KEY_RATESTARS, stars);

        // No star picked (0) or 4 to 5 stars give PositiveStarsRate, and 1 to 3 give
        // PositiveStarsDontRate; for example, 3 stars gives the latter.
        if (stars == 0 || stars >= 4)
        {
            onClickAction.Invoke(ResultState.PositiveStarsRate);
        }
        else
        {
            onClickAction.Invoke(ResultState.PositiveStarsDontRate);
        }
    }

    private void OnStar1Pressed()
    {
        SetStars(1);
    }

    private void OnStar2Pressed()
    {
        SetStars(2);
    }

    private void OnStar3Pressed()
    {
        SetStars(3);
    }

    private void OnStar4Pressed()
    {
        SetStars(4);
    }

    private void OnStar5Pressed()
    {
        SetStars(5);
    }

    #endregion Buttons

    private void SetStars(int count)
    {
        stars = count;
        DOTween.Kill(432);

        // count must not exceed sprStars.Length or the indexing throws. For SetStars(3), stars 0
        // to 2 get "stars/1" and fade to 0.6 and back over 0.4 s, starting 0, 0.1 and 0.2 s apart,
        // while stars 3 onward get "stars/0" at full alpha.
        for (int i = 0; i < count; i++)
        {
            sprStars[i].color = Util.SetAlphaColor(sprStars[i], 1f);
            sprStars[i].SetSprite("stars/1");

            sprStars[i].DOFade(0.6f, 0.2f).SetLoops(2, LoopType.Yoyo).SetDelay(i * 0.1f).SetId(432);
        }
        for (int i = count; i < sprStars.Length; i++)
        {
            sprStars[i].color = Util.SetAlphaColor(sprStars[i], 1f);
            sprStars[i].SetSprite("stars/0");
        }
    }

    public override void OnStart()
    {
        base.OnStart();
    }

    public override IEnumerator Show(DialogCallback callback)
    {
        yield return base.Show(callback);
        stars = 0;
        SetStars(0);
        for (int i = 0; i < sprStars.Length; i++)
        {
            sprStars[i].transform.localScale = Vector3.zero;
        }

        for (int i = 0; i < sprStars.Length; i++)
        {
            sprStars[i].transform.DOScale(1.2f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.3f + i * 0.02f);
        }

        StartAnim();
    }

    private void StartAnim()
    {
        for (int i = 0; i < sprStars.Length; i++)
        {
            sprStars[i].DOFade(0.6f, 0.6f).SetLoops(-1, LoopType.Yoyo).SetDelay(i * 0.05f).SetId(432);
        }
    }

    public override float Hide()
    {
        return base.Hide();
    }
}
