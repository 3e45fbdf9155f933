/*
 * A shop page that resets its scroll, shows every button with delays staggered by row, and sizes
 * the scroll content to the number of buttons.
 */
using DG.Tweening;
using SmartLocalization;
using SmartLocalization.Editor;
using UnityEngine;

public class HorizontalShopLevelItem : HorizontalScrollItem
{
    [SerializeField]
    private ShopButtonItem[] levels;

    [SerializeField]
    private LocalizedTextPro3D[] texts;

    private int textLength;

    private bool checkMask;

    public override void Init(int numberData)
    {
        checkMask = (DataController.PlayerData.GetLanguage() == "ru");
        scroll.Value = 0f;
        OnScrollValueChanged();
        // Every button after the first lowers buttonY by 1.4.
        float buttonY = -1.4f;
        for (int i = 0; i < levels.Length; i++)
        {
            if (i != 0)
            {
                buttonY -= 1.4f;
            }
            // Integer division groups the delays into rows of five, as on the level pages.
            levels[i].Show(0.1f + i / 5 * 0.03f);
        }
        // With three buttons buttonY ends at -4.2, so the length is 5.2; with none it is 2.4.
        scroll.ContentLength = Mathf.Abs(buttonY - 1f);
    }

    private void Update()
    {
        // checkMask is set only for the "ru" language, and this check is all Update does.
        if (!checkMask)
        {
            return;
        }
    }

    public override void HideAnim()
    {
        base.HideAnim();
        for (int i = levels.Length - 1; i >= 0; i--)
        {
            levels[i].Hide(0f);
        }
    }
}
