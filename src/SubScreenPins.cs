/*
 * Runs the pin selection screen. Pins below NORMAL_PINS_COUNT are normal pins bought with coins,
 * and the rest are special pins unlocked by tasks. tempSelectionID is the viewed pin and is shared
 * by every method. SelectedPin changes it, and RefreshPins redraws locks, highlight, the game dots
 * and one of three panels (selected, buy, unlock) from it. BuyPin checks coins and hands off to
 * BuyPinAnim, which unlocks, selects and saves the pin, then refreshes after the coin animation.
 * RefreshPins also runs whenever the window finishes opening.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SubScreenPins : SubScreen
{
    /// <summary>
    /// Boundary between index ranges: normal pins index normalPinsUnlockState directly, and special
    /// pin i maps to specialPinsUnlockState[i - NORMAL_PINS_COUNT].
    /// </summary>
    const int NORMAL_PINS_COUNT = 20;

    /// <summary>
    /// Dots whose replacementSprite follows the chosen pin; they are set in Start and whenever
    /// RefreshPins finds the viewed pin unlocked.
    /// </summary>
    public GameDot[] dots;
    public tk2dSprite selectedPin;
    public GameObject selectedPinGO;
    public GameObject buyPinGO;
    public GameObject unlockPinGO;
    public TMPro.TextMeshPro textPrice;
    public Transform coinSpriteTransform;
    public tk2dSlicedSprite buttonBg;
    public TMPro.TextMeshPro taskText;
    public TMPro.TextMeshPro progressText;
    public ParticleAttractor winCoinParticles;

    /// <summary>
    /// Index into pinItems of the pin being viewed. Unlike shopData.selectedPinID, it can point to
    /// a locked pin, because selectedPinID is written only when a pin is saved as chosen.
    /// </summary>
    int tempSelectionID;
    public PinItem[] pinItems;
    /// <summary>
    /// Duration in seconds of each panel scale tween.
    /// </summary>
    float showHideTime = 0.12f;
    /// <summary>
    /// Set while BuyPinAnim is waiting, so that selecting a pin cannot change tempSelectionID
    /// and a second buy cannot pay again before the purchase is refreshed.
    /// </summary>
    bool INPUT_LOCK;

    /// <summary>
    /// The saved selectedPinID must be a valid pinItems index, because it is used directly to pick
    /// sprites before the first refresh.
    /// </summary>
    private void Start()
    {
        buyPinGO.SetActive(false);
        // This subscription makes each opening of the window redraw the pins from current save
        // data.
        window.onOpenFinished += () =>
        {
            RefreshPins();
        };

        tempSelectionID = DataController.shopData.selectedPinID;
        Debug.Log("Selected pin from save: " + tempSelectionID);
        for (int i = 0; i < dots.Length; i++)
        {
            dots[i].replacementSprite = pinItems[tempSelectionID].pinSprite;
        }
        selectedPin.SetSprite(pinItems[tempSelectionID].pinSprite.Collection, pinItems[tempSelectionID].pinSprite.spriteId);

        RefreshPins();
    }

    #region SubScreen functions


    /// <summary>
    /// All three panels start with Y scale 0, so the checks in RefreshPins for a Y scale of 1 treat
    /// them as hidden and grow the right one in.
    /// </summary>
    public override void Init(Vector2 startPosition, ScreenManager manager)
    {
        base.Init(startPosition, manager);
        InitNotification();
        buyPinGO.transform.localScale = new Vector3(1f, 0, 1f);
        selectedPinGO.transform.localScale = new Vector3(1f, 0, 1f);
        unlockPinGO.transform.localScale = new Vector3(1f, 0, 1f);

        //Font shared materials
        if (SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode == "ru")
        {
            // Russian and Chinese get their own fonts, and only Chinese also swaps the shared
            // material; every other language uses the normal font.
            taskText.font = FontManager.Instance.fontRussian;
        }
        else if (SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode == "zh-CN")
        {
            taskText.font = FontManager.Instance.fontChina;
            taskText.fontSharedMaterial = FontManager.Instance.defaultMaterialChina;
        }
        else
        {
            taskText.font = FontManager.Instance.fontNormal;
        }
    }

    public override void OnSetActive()
    {
        base.OnSetActive();
        manager.mainScreenItem = SubScreenController.Item.Pins;
        window.SetState(WindowController.State.Opened, true);
    }

    public override void InitNotification()
    {
        if (DataController.ShowPinNotificationIcon())
        {
            controlItem.SetNotification(true);
        }
        else
        {
            controlItem.SetNotification(false);
        }
    }

    public override void OnBackPressed()
    {
        // Back on this screen quits the app instead of moving to another screen.
        ScreenManager.Instance.QuitApp();
    }

    #endregion

    #region Input

    public void OnPlayPressed()
    {
        if (SubScreenController.IsScrolling) return;
    }
    #endregion

    #region Functionality
    /// <summary>
    /// Redraws every pin from saved unlock state, then animates in the panel that matches the
    /// viewed pin. Special pin states are 0 locked, 1 earned but not yet revealed, and 2 revealed;
    /// viewing an earned pin moves it from 1 to 2 and saves.
    /// </summary>
    public void RefreshPins()
    {
        Debug.Log("Refresh Pins. Selected: " + tempSelectionID);
        string unlockText = string.Empty;
        for (int i = NORMAL_PINS_COUNT; i < pinItems.Length; i++)
        {
            DataController.GetProgressSpecialUnlock(i - NORMAL_PINS_COUNT, out unlockText);
        }
        for (int i = 0; i < pinItems.Length; i++)
        {
            if (i < NORMAL_PINS_COUNT)
            {
                // 0 means not bought; any other value shows the pin sprite instead of the lock.
                if (DataController.shopData.normalPinsUnlockState[i] == 0)
                {
                    pinItems[i].itemLockMesh.enabled = true;
                    pinItems[i].pinSpriteMesh.enabled = false;
                }
                else
                {
                    pinItems[i].itemLockMesh.enabled = false;
                    pinItems[i].pinSpriteMesh.enabled = true;
                }
                //Selected pin on
                if (i == tempSelectionID)
                {
                    pinItems[i].SetGraphics(true);
                }
                else
                {
                    pinItems[i].SetGraphics(false);
                }
            }
            //Special items
            else
            {
                //If not unlocked yet
                if (DataController.shopData.specialPinsUnlockState[i - NORMAL_PINS_COUNT] == 0)
                {
                    pinItems[i].itemLockMesh.enabled = true;
                    pinItems[i].pinSpriteMesh.enabled = false;
                    if (i == tempSelectionID)
                    {
                        pinItems[i].SetGraphics(true);
                    }
                    else
                    {
                        pinItems[i].SetGraphics(false);
                    }
                }
                else if (DataController.shopData.specialPinsUnlockState[i - NORMAL_PINS_COUNT] == 1 && i != tempSelectionID)
                {
                    // An earned special pin that is not being viewed keeps its lock mesh and plays
                    // the special animation; it is revealed only once it is viewed.
                    pinItems[i].AnimateSpecialPin();
                    pinItems[i].itemLockMesh.enabled = true;
                    pinItems[i].pinSpriteMesh.enabled = false;
                }
                else
                {
                    // Reached when the state is 1 and this pin is viewed, or when it is already
                    // revealed. Writing 2 and saving makes the reveal permanent, and SavePlayer
                    // runs once per such pin on every refresh.
                    DataController.shopData.specialPinsUnlockState[i - NORMAL_PINS_COUNT] = 2;
                    pinItems[i].StopAnimateSpecialPin();
                    pinItems[i].itemLockMesh.enabled = false;
                    pinItems[i].pinSpriteMesh.enabled = true;
                    DataController.SavePlayer();
                    if (i == tempSelectionID)
                    {
                        pinItems[i].SetGraphics(true);
                    }
                    else
                    {
                        pinItems[i].SetGraphics(false);
                    }
                }
            }
        }

        //Select pin
        if (!pinItems[tempSelectionID].itemLockMesh.enabled)
        {
            // The viewed pin is usable: it becomes the sprite of the dots and the preview, and the
            // selected panel replaces the other panels.
            for (int i = 0; i < dots.Length; i++)
            {
                dots[i].replacementSprite = pinItems[tempSelectionID].pinSprite;
            }
            selectedPin.SetSprite(pinItems[tempSelectionID].pinSprite.Collection, pinItems[tempSelectionID].pinSprite.spriteId);

            // A Y scale of exactly 1 means the selected panel is already showing, so repeated
            // refreshes skip the tweens. The selected panel is reset to scale 0 and grown only
            // after the buy panel has shrunk, so the two never show at once.
            if (selectedPinGO.transform.localScale.y != 1f)
            {
                unlockPinGO.transform
                    .DOScaleY(0f, showHideTime)
                    .OnComplete(delegate ()
                    {
                        unlockPinGO.SetActive(false);
                    });
                buyPinGO.transform
                    .DOScaleY(0f, showHideTime)
                    .OnComplete(delegate ()
                    {
                        buyPinGO.SetActive(false);
                        selectedPinGO.transform.localScale = new Vector3(1f, 0, 1f);
                        selectedPinGO.SetActive(true);
                        selectedPinGO.transform
                             .DOScaleY(1f, showHideTime);
                    });
            }
        }
        else
        {
            //Buy normal pin
            if (tempSelectionID < NORMAL_PINS_COUNT)
            {
                // Locked normal pin: the buy panel replaces the others, using the same scale check
                // so the tween is not replayed.
                if (buyPinGO.transform.localScale.y != 1f)
                {
                    unlockPinGO.transform
                       .DOScaleY(0f, showHideTime)
                       .OnComplete(delegate ()
                       {
                           unlockPinGO.SetActive(false);

                       });
                    selectedPinGO.transform
                      .DOScaleY(0f, showHideTime)
                      .OnComplete(delegate ()
                      {
                          selectedPinGO.SetActive(false);
                          buyPinGO.transform.localScale = new Vector3(1f, 0, 1f);
                          buyPinGO.SetActive(true);
                          buyPinGO.transform
                              .DOScaleY(1f, showHideTime);
                      });
                }
                // Written as plain digits because BuyPin parses the price back from this text.
                textPrice.text = ShopData.normalPinsPrices[tempSelectionID] + "";
            }
            //Unlock special
            else
            {
                // Locked special pin: the unlock panel shows the task and its progress instead of
                // a price.
                if (unlockPinGO.transform.localScale.y != 1f)
                {
                    buyPinGO.transform
                      .DOScaleY(0f, showHideTime)
                      .OnComplete(delegate ()
                      {
                          buyPinGO.SetActive(false);
                      });
                    selectedPinGO.transform
                      .DOScaleY(0f, showHideTime)
                      .OnComplete(delegate ()
                      {
                          selectedPinGO.SetActive(false);
                          unlockPinGO.transform.localScale = new Vector3(1f, 0, 1f);
                          unlockPinGO.SetActive(true);
                          unlockPinGO.transform
                              .DOScaleY(1f, showHideTime);
                      });
                }
                // The result gives progress[0] done out of progress[1] needed, and sets the
                // task description.
                int[] progress = DataController.GetProgressSpecialUnlock(tempSelectionID - NORMAL_PINS_COUNT, out unlockText);
                taskText.text = unlockText.ToUpper();
                // Shown as done/needed, for example 3/10.
                progressText.text = progress[0] + "/" + progress[1];
            }
        }
    }

    /// <summary>
    /// Matches a pin by its GameObject name. If no name matches, the previous selection is kept.
    /// Only unlocked pins are saved as the chosen pin; a locked pin is only previewed. An earned
    /// special pin still wears its lock until the refresh below reveals it, and is saved too.
    /// </summary>
    public void SelectedPin(string goName)
    {
        if (INPUT_LOCK) return;
        // Every pin is scanned, so if two pins share a name the last match wins.
        for (int i = 0; i < pinItems.Length; i++)
        {
            if (pinItems[i].name == goName)
            {
                tempSelectionID = i;
            }
        }
        // Example: tapping a locked normal pin only changes tempSelectionID, so RefreshPins shows
        // its buy panel while the saved pin stays as before.
        if (!pinItems[tempSelectionID].itemLockMesh.enabled || (tempSelectionID >= NORMAL_PINS_COUNT && DataController.shopData.specialPinsUnlockState[tempSelectionID - NORMAL_PINS_COUNT] == 1))
        {
            DataController.shopData.selectedPinID = tempSelectionID;
            Debug.Log("Save selected pin ID: " + tempSelectionID);
            DataController.SavePlayer();
        }
        RefreshPins();
    }

    /// <summary>
    /// The price comes from textPrice, so it is whatever RefreshPins last wrote for the viewed
    /// normal pin.
    /// </summary>
    public void BuyPin()
    {
        if (INPUT_LOCK) return;
        int price = int.Parse(textPrice.text);
        // Too few coins: the button background tweens to red twice, and DORewind then restores its
        // original colour.
        if (DataController.shopData.coins < price)
        {
            //Dont have enough money, flash red
            buttonBg.DOColor(Color.red, 0.2f)
                .SetLoops(2)
                .OnComplete(delegate ()
                {
                    buttonBg.DORewind(true);
                });
        }
        else
        {
            //Do buy
            if (tempSelectionID < NORMAL_PINS_COUNT)
            {
                // Only normal pins are bought with coins; a locked special pin falls through and
                // nothing is bought.
                StartCoroutine(BuyPinAnim(price));
            }
            //Special pin
            else
            {
                //Do nothing since this is special offer pin
            }
        }
    }

    /// <summary>
    /// Takes the coins through the main screen's coin animation with a negative amount and flies
    /// particles from the main coin icon to the shop coin. It then marks the pin bought and
    /// selected and saves, all before the wait. The purchase is therefore stored even if the
    /// coroutine stops before RefreshPins.
    /// </summary>
    IEnumerator BuyPinAnim(int price)
    {
        SoundManager.Instance.PlayCoinSounds(0.9f);
        // The cast requires the active screen to be ScreenMain when a pin is bought.
        StartCoroutine(((ScreenMain)ScreenManager.Instance.activeScreenObject).AddCoinsAnimation(-1 * price));

        //Add animation from shop to main screen
        winCoinParticles.StartParticleAttraction(manager.GetMainScreen.coinIcon.transform.position, coinSpriteTransform.position);

        //Unlock and select
        DataController.shopData.normalPinsUnlockState[tempSelectionID] = 1;
        Debug.Log("Save selected pin (BuyPinAnim): " + tempSelectionID);
        DataController.shopData.selectedPinID = tempSelectionID;
        DataController.SavePlayer();

        //Make sure to wait for animation for coins to finish
        INPUT_LOCK = true;
        // The 1.2-second wait lets the coin animation play before the panels switch from buy to
        // selected.
        yield return new WaitForSeconds(1.2f);
        RefreshPins();
        INPUT_LOCK = false;
    }
    #endregion
}
