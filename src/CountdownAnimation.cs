/*
 * Shows a countdown in timerText until a deadline, then runs a completion action.
 * StartCountDownCoroutine picks the deadline from the component's Type and saved shop data. It
 * stops any running countdown first, so each component has at most one live countdown. For Lives
 * it also adds lives owed for elapsed time, toggles child objects and the collider, and saves.
 * Completion calls onCompleteExternal if set; special offers also clear ShopWindow.specialOffer,
 * mark their offer as passed and save. OnDisable stops the countdown, and nothing here restarts it
 * on enable, so another StartCountDownCoroutine call is needed.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* 
 * This class animates countdown timer text 
 */
public class CountdownAnimation : MonoBehaviour
{
    /// <summary>
    /// Chooses which deadline StartCountDownCoroutine uses; StartCountdown also reads it to copy
    /// the text into the lives dialog when it is Lives.
    /// </summary>
    public Type type;
    public enum Type
    {
        SpecialOfferMenu, 
        SpecialOfferShop,
        LuckyWheel,
        Lives
    }
    public TMPro.TextMeshPro timerText;
    /// <summary>
    /// Handle of the running countdown, kept so that a new start or OnDisable can stop it.
    /// </summary>
    public Coroutine countDownCoroutine;
    /// <summary>
    /// Optional callback run when a countdown finishes, or at once when Lives needs no countdown;
    /// it is null-checked before each call.
    /// </summary>
    public Action onCompleteExternal;

    void Start()
    {

    }

    /// <summary>
    /// offerType matters only for the special-offer types, where it selects the deadline and the
    /// passed flag; the default -1, or any value outside 0 to 4, matches no case and starts no
    /// countdown.
    /// </summary>
    public void StartCountDownCoroutine(int offerType = -1)
    {
        // Stopping the previous countdown first keeps two coroutines from writing the same text
        // and firing completion twice.
        if(countDownCoroutine != null)
        StopCoroutine(countDownCoroutine);
        switch (type)
        {
            case Type.Lives:
                // Unlimited lives in the first levels have no end time here, so no countdown runs:
                // children 0 and 3 are hidden, child 2 is shown, the collider is disabled and
                // completion fires at once.
                if (DataController.HasUnlimitedLives_FirstLevels())
                {
                    transform.GetChild(0).gameObject.SetActive(false);
                    transform.GetChild(2).gameObject.SetActive(true);
                    transform.GetChild(3).gameObject.SetActive(false);
                    transform.GetComponent<BoxCollider>().enabled = false;
                    if (onCompleteExternal != null)
                        onCompleteExternal();
                }
                else if (DataController.HasUnlimitedLives())
                {
                    transform.GetChild(0).gameObject.SetActive(false);
                    transform.GetChild(2).gameObject.SetActive(true);
                    transform.GetChild(3).gameObject.SetActive(false);
                    transform.GetComponent<BoxCollider>().enabled = false;
                    // Timed unlimited lives: the countdown runs to a fixed offset after
                    // unlimitedLivesStartTime, and on expiry the completion restores the normal
                    // children and collider before notifying.
                    countDownCoroutine = StartCoroutine(StartCountdown(DataController.shopData.unlimitedLivesStartTime + 259200000L, delegate ()
                    {
                        transform.GetChild(0).gameObject.SetActive(true);
                        transform.GetChild(2).gameObject.SetActive(false);
                        transform.GetChild(3).gameObject.SetActive(true);
                        transform.GetComponent<BoxCollider>().enabled = true;
                        if (onCompleteExternal != null)
                            onCompleteExternal();
                    }));
                }
                else
                {

                    transform.GetChild(0).gameObject.SetActive(true);
                    transform.GetChild(2).gameObject.SetActive(false);
                    transform.GetChild(3).gameObject.SetActive(true);
                    transform.GetComponent<BoxCollider>().enabled = true;

                    // With lives already at the maximum there is nothing to regenerate, so
                    // completion fires and the break leaves the switch, skipping the SavePlayer
                    // below.
                    if (DataController.shopData.currentLives == GameConfig.MAX_LIVES_COUNT)
                    {
                        if (onCompleteExternal != null)
                            onCompleteExternal();
                        break;
                    }
                    else
                    {
                        // Adds lives earned while no timer ran: each fully elapsed regeneration
                        // interval moves the start time forward by one interval and adds a life.
                        // Example with an interval of 10, start 0, now 35, 2 lives and a maximum
                        // of 5: start becomes 10, 20, 30 and lives 3, 4, 5; the loop then stops
                        // because 40 is not below 35.
                        while (DataController.shopData.currentLivesStartTime + GameConfig.LIVES_REGENERATION_DELTA_TIME_MSEC < DataController.CurrentTimeMillis)
                        {
                            DataController.shopData.currentLivesStartTime += GameConfig.LIVES_REGENERATION_DELTA_TIME_MSEC;
                            if (DataController.shopData.currentLives < GameConfig.MAX_LIVES_COUNT)
                            {
                                DataController.shopData.currentLives++;
                            }
                            else
                            {
                                // Reached only when another interval has elapsed while lives are
                                // already full; the start time is reset to 0 and the loop ends.
                                DataController.shopData.currentLivesStartTime = 0;
                                break;
                            }
                        }
                        // Checked again because the catch-up loop may have filled the lives;
                        // otherwise the countdown targets the next life, one interval after the
                        // advanced start time.
                        if (DataController.shopData.currentLives == GameConfig.MAX_LIVES_COUNT)
                        {
                            if (onCompleteExternal != null)
                                onCompleteExternal();
                        }
                        else
                        {
                            // This completion does not add the life itself; the catch-up loop
                            // above adds it when StartCountDownCoroutine runs again.
                            countDownCoroutine = StartCoroutine(StartCountdown(DataController.shopData.currentLivesStartTime + GameConfig.LIVES_REGENERATION_DELTA_TIME_MSEC, delegate ()
                            {
                                if (onCompleteExternal != null)
                                    onCompleteExternal();
                            }));
                        }
                    }
                }
                // Saves the advanced start time and any lives added by the catch-up loop.
                DataController.SavePlayer();
                break;
            case Type.LuckyWheel:
                // Counts down to 23:59:59 local time on the current day, converted by
                // GetMillisFromDateTime into the same units as CurrentTimeMillis.
                countDownCoroutine = StartCoroutine(StartCountdown(DataController.GetMillisFromDateTime(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, DateTimeKind.Local)), delegate ()
            {
                if (onCompleteExternal != null)
                    onCompleteExternal();
            }));
                break;

            case Type.SpecialOfferMenu:
            case Type.SpecialOfferShop:
                // All offers are timed from specialOfferCurrentStartTime: offers 0 and 3 share the
                // longest offset, 1 and 2 a shorter one, and 4 has its own. Each completion clears
                // ShopWindow.specialOffer, sets that offer's passed flag to 1, notifies and saves.
                switch (offerType)
                {
                    case 0:     
                        countDownCoroutine = StartCoroutine(StartCountdown(DataController.shopData.specialOfferCurrentStartTime + 86400000L, delegate ()
                        {
                            ShopWindow.specialOffer = false;
                            DataController.shopData.specialOffer1Passed = 1;
                            if (onCompleteExternal != null)
                                onCompleteExternal();
                            DataController.SavePlayer();
                        }));
                        break;

                    case 1:
                        countDownCoroutine = StartCoroutine(StartCountdown(DataController.shopData.specialOfferCurrentStartTime + 600000L, delegate ()
                        {
                            ShopWindow.specialOffer = false;
                            DataController.shopData.specialOffer2Passed = 1;
                            if (onCompleteExternal != null)
                                onCompleteExternal();
                            DataController.SavePlayer();
                        }));
                        break;

                    case 2:
                        countDownCoroutine = StartCoroutine(StartCountdown(DataController.shopData.specialOfferCurrentStartTime + 600000L, delegate ()
                        {
                            ShopWindow.specialOffer = false;
                            DataController.shopData.specialOffer3Passed = 1;
                            if (onCompleteExternal != null)
                                onCompleteExternal();
                            DataController.SavePlayer();
                        }));
                        break;

                    case 3:
                        countDownCoroutine = StartCoroutine(StartCountdown(DataController.shopData.specialOfferCurrentStartTime + 86400000L, delegate ()
                        {
                            ShopWindow.specialOffer = false;
                            DataController.shopData.specialOffer4Passed = 1;
                            if (onCompleteExternal != null)
                                onCompleteExternal();
                            DataController.SavePlayer();
                        }));
                        break;

                    case 4:
                        countDownCoroutine = StartCoroutine(StartCountdown(DataController.shopData.specialOfferCurrentStartTime + 900000L, delegate ()
                        {
                            ShopWindow.specialOffer = false;
                            DataController.shopData.specialOfferNightPassed = 1;
                            if (onCompleteExternal != null)
                                onCompleteExternal();
                            DataController.SavePlayer();
                        }));
                        break;
                }
                
                break;
        }
        
    }
    
    /// <summary>
    /// Redraws the text about every 0.3 seconds while endTime is still ahead of CurrentTimeMillis,
    /// then calls onComplete once. If endTime has already passed, the loop is skipped and
    /// onComplete runs on the first step. SplitTime's result is printed as index 2, then 1, then 0,
    /// and index 2 is left out when it is zero, so the text reads 05:07 rather than 00:05:07.
    /// </summary>
    IEnumerator StartCountdown(long endTime, Action onComplete)
    {
        Debug.Log("Countdown from " + endTime + " " + DataController.CurrentTimeMillis + " " + (endTime - DataController.CurrentTimeMillis));
        while (endTime - DataController.CurrentTimeMillis > 0)
        {
            int[] currentTimeLeft = DataController.SplitTime(endTime - DataController.CurrentTimeMillis);
            if(timerText != null)
            {
                if(currentTimeLeft[2] == 0)
                {
                    timerText.text = string.Format("{0:00}:{1:00}", currentTimeLeft[1], currentTimeLeft[0]);
                }
                else
                {
                    timerText.text = string.Format("{0:00}:{1:00}:{2:00}", currentTimeLeft[2], currentTimeLeft[1], currentTimeLeft[0]);
                }
                // For Lives the same text is copied to the lives dialog's timer so that both
                // displays match.
                if (type == Type.Lives)
                    ScreenManager.Instance.dialogController.GetLivesDialog.timerText.text = timerText.text;
            }
            // The remaining time is recomputed from the clock on every pass, so a late tick shows
            // the correct value rather than drifting.
            yield return new WaitForSeconds(0.3f);
            yield return new WaitForEndOfFrame();
        }
        onComplete();
    }

    /// <summary>
    /// Stopping here means no completion fires while the object is disabled.
    /// </summary>
    void OnDisable()
    {
        if(countDownCoroutine != null)
        StopCoroutine(countDownCoroutine);
    }
}
