/*
 * Drives the end-of-stage result screen. Play fills in the success or failure texts, the item
 * count and any earned points, saves the points at once and fades the panel in. Update then counts
 * the shown points up one at a time. The navigation buttons report a Result through onClick once
 * and finish any running count first. The record and reward-video buttons open dialogs and hide
 * the native ad around them, and every native ad call is skipped when the current short language
 * is kr.
 */
using Client.Framework.Core;
using UnityEngine;
using UnityEngine.UI;
using Client.Framework.Localization;
using System;
using Client.Game.UI;
using Client.Game.Controller.Route;
using Client.Framework.Sounds;
using Client.Framework.Behaviours.UI;
using Client.Framework.UI.Dialog;
using Client.Framework.Ad;

namespace Client.Game.View.UI
{
    public class ResultContainer : SystemBehaviour
    {
        /// <summary>
        /// The choice passed to onClick by the three navigation buttons.
        /// </summary>
        public enum Result
        {
            Play,
            ToStageSelect,
            Retry
        }

        /// <summary>
        /// PointAnimationStart waits 1.5 seconds, PointAnimation counts the shown total up, and
        /// Idle means no count is running.
        /// </summary>
        enum Step
        {
            Idle,
            PointAnimationStart,
            PointAnimation
        }

        [SerializeField]
        public RecordFrame recordFrame;
        [SerializeField]
        CanvasGroupObserver canvasGroup;
        [SerializeField]
        Text titleText;
        [SerializeField]
        Text subTitleText;
        [SerializeField]
        AdVideoTimerButton adVideoTimerButton;
        [SerializeField]
        ButtonInteractObserver pointButton;
        [SerializeField]
        GameObject retryButton;
        [SerializeField]
        Text itemCountText;
        [SerializeField]
        GameObject pointRoot;
        [SerializeField]
        Text currentPointText;
        [SerializeField]
        Text getPointText;
        [SerializeField]
        Text nextText;
        [SerializeField]
        Image nextIcon;
        [SerializeField]
        IMobileNativeObserver iMobileNativeObserver;

        [SerializeField]
        Sprite iconRetrySprite;

        Step step;
        /// <summary>
        /// Seconds gathered since the last tick; both animation steps share it, and it is set to
        /// zero at each transition.
        /// </summary>
        float interval;
        /// <summary>
        /// currentPoint and addPoint are display values only: the saved total is already updated
        /// before counting starts.
        /// </summary>
        int currentPoint;
        int addPoint;
        /// <summary>
        /// Points earned by this result, kept so the reward video can grant the same amount again
        /// after addPoint has counted down to zero.
        /// </summary>
        int addBasePoint;
        /// <summary>
        /// Set by the first navigation click, so later clicks on any navigation button are ignored;
        /// the record and video buttons check it but never set it.
        /// </summary>
        bool selected;
        bool adNativeAdvanceActive;

        [HideInInspector]
        public Action<Result> onClick = (Result a) => { };

        public void SetNextStage(bool active)
        {

        }

        public void LoadNativeAd()
        {
            if (GameSingleton<LocalizeManager>.Instance.GetCurrentShortLang() == "kr")
            {
                return;
            }
            IMobileRectangleManager.Load();
        }

        public void ShowNativeAdvance(bool active)
        {
            if (GameSingleton<LocalizeManager>.Instance.GetCurrentShortLang() == "kr")
            {
                return;
            }
            if (!active)
            {
                IMobileRectangleManager.Hide();
            }
            else
            {
                IMobileRectangleManager.Show();
            }
        }

        public void Play(bool result, int currentStage, bool nextStage, int addPoint, bool showNativeAd, Action onFaded)
        {
            Debug.Log("ResultContainer.Play");

            // The ad is hidden first and shown again only when showNativeAd is true and the
            // RemoveAd preference does not hold the key's own name as its value.
            ShowNativeAdvance(false);
            if (showNativeAd)
            {
                if (PlayerPrefsEx.GetString(GameConfig.SaveKey.RemoveAd.ToString()) != GameConfig.SaveKey.RemoveAd.ToString())
                {
                    ShowNativeAdvance(true);
                }
            }
            if (result)
            {
                titleText.text = GameSingleton<LocalizeManager>.Instance.GetText("MAIN_RESULT_TITLE_SUCCESS");

                // A success with points uses the perfect subtitle, since points are only given for
                // a perfect clear.
                string subTitleKey = (addPoint > 0) ? "MAIN_RESULT_SUB_TITLE_SUCCESS_PERFECT" : "MAIN_RESULT_SUB_TITLE_SUCCESS";
                subTitleText.text = GameSingleton<LocalizeManager>.Instance.GetText(subTitleKey, currentStage);
                nextText.text = GameSingleton<LocalizeManager>.Instance.GetText("MAIN_RESULT_BTN_NEXT_SUCCESS");
            }
            else
            {
                titleText.text = GameSingleton<LocalizeManager>.Instance.GetText("MAIN_RESULT_TITLE_FAILED");
                subTitleText.text = GameSingleton<LocalizeManager>.Instance.GetText("MAIN_RESULT_SUB_TITLE_FAILED", currentStage);

                // On failure the next button gets the retry icon and text, and the separate retry
                // button is hidden.
                nextIcon.sprite = iconRetrySprite;
                nextText.text = GameSingleton<LocalizeManager>.Instance.GetText("MAIN_RESULT_BTN_NEXT_FAILED");
                retryButton.SetActive(false);
            }

            var itemCount = PlayerPrefsEx.GetInt(GameConfig.SaveKey.FastItemCount.ToString(), 0);
            itemCountText.text = itemCount.ToString();

            //前提としてパーフェクトしたら加算
            if (addPoint <= 0)
            {
                // With no points, the point area and the point button are hidden and nothing is
                // animated.
                pointRoot.SetActive(false);
                pointButton.SetActive(false);
                step = Step.Idle;
            }
            else
            {
                pointRoot.SetActive(true);
                pointButton.SetActive(true);
                getPointText.gameObject.SetActive(true);

                currentPoint = PlayerPrefsEx.GetInt(GameConfig.SaveKey.CurrentPoint.ToString(), 0);
                currentPointText.text = currentPoint.ToString();
                getPointText.text = "+ " + addPoint.ToString();

                // The saved total goes up now, before any animation, so leaving early through
                // _FinishPoint loses nothing.
                PlayerPrefsEx.AddInt(GameConfig.SaveKey.CurrentPoint.ToString(), addPoint);

                this.addPoint = addPoint;
                addBasePoint = addPoint;
                step = Step.PointAnimationStart;
            }


            // The container is made active before the canvas group plays its fade, and onFaded is
            // passed on to that call.
            canvasGroup.gameObject.SetActive(true);
            canvasGroup.Play(false, 0.5f, true, onFaded);
        }
        void Update()
        {
            switch(step)
            {
                // Ticks come at most once per frame and at least 1/30 second apart, each with a
                // sound; addPoint 45 takes 45 ticks, so at least 1.5 seconds after the first
                // 1.5-second wait.
                case Step.PointAnimationStart:
                    interval += Time.deltaTime;
                    if (interval >= 1.5f)
                    {
                        interval = 0;
                        step = Step.PointAnimation;
                        GameSingleton<SoundManager>.Instance.PlaySE("cancel5", 5);
                    }
                    break;
                case Step.PointAnimation:
                    interval += Time.deltaTime;
                    if (interval >= (1.0f / 30))
                    {
                        interval = 0;
                        currentPoint++;
                        addPoint--;
                        currentPointText.text = currentPoint.ToString();
                        getPointText.text = "+ " + addPoint.ToString();
                        GameSingleton<SoundManager>.Instance.PlaySE("cancel5", 5);

                        if (addPoint <= 0)
                        {
                            step = Step.Idle;
                            getPointText.gameObject.SetActive(false);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Jumps the display straight to the final total and hides the gain text. It does nothing
        /// when no count is running and changes no saved value, since Play has already saved the
        /// total.
        /// </summary>
        void _FinishPoint()
        {
            if (step == Step.Idle)
            {
                return;
            }

            currentPoint += addPoint;
            addPoint = 0;
            currentPointText.text = currentPoint.ToString();
            getPointText.text = addPoint.ToString();
            getPointText.gameObject.SetActive(false);
            step = Step.Idle;
        }
        /// <summary>
        /// All three navigation handlers follow one pattern: block repeats through selected, finish
        /// the count, hide the ad, then report the choice.
        /// </summary>
        public void OnClickPlay()
        {
            if (selected)
            {
                return;
            }
            selected = true;

            _FinishPoint();
            ShowNativeAdvance(false);
            onClick(Result.Play);
        }
        public void OnClickStageSelect()
        {
            if (selected)
            {
                return;
            }
            selected = true;

            _FinishPoint();
            ShowNativeAdvance(false);
            onClick(Result.ToStageSelect);
        }
        public void OnClickRetry()
        {
            if (selected)
            {
                return;
            }
            selected = true;

            _FinishPoint();
            ShowNativeAdvance(false);
            onClick(Result.Retry);
        }
        /// <summary>
        /// Hides the ad while the record panel is open and shows it again from the panel's close
        /// callback.
        /// </summary>
        public void OnClickRecord()
        {
            if (selected)
            {
                return;
            }

            ShowNativeAdvance(false);

            recordFrame.Show(true, () => {
                ShowNativeAdvance(true);
            });
        }
        /// <summary>
        /// After the player agrees, the count is finished and a reward video plays. A completed
        /// video adds one to the saved FastItemCount and refreshes the label once the confirmation
        /// closes, and every path ends by showing the ad again.
        /// </summary>
        public void OnClickMovieItemGet()
        {
            if (selected)
            {
                return;
            }

            ShowNativeAdvance(false);
            SceneSingleton<DialogManager>.Instance.ShowYesNoDialog(
                string.Empty,
                GameSingleton<LocalizeManager>.Instance.GetText("STAGE_SELECT_DIALOG_MOVIE_ITEM"),
                (result) =>
                {
                    if (result == (int)Client.Framework.UI.Dialog.DialogResult.Accept)
                    {
                        _FinishPoint();
                        adVideoTimerButton.ShowMovie(
                        (movieresult) =>
                        {
                            if (movieresult)
                            {
                                PlayerPrefsEx.SetInt(
                                    GameConfig.SaveKey.FastItemCount.ToString(),
                                    PlayerPrefsEx.GetInt(GameConfig.SaveKey.FastItemCount.ToString()) + 1);

                                SceneSingleton<DialogManager>.Instance.ShowOkDialog(
                                    string.Empty,
                                    GameSingleton<LocalizeManager>.Instance.GetText("STAGE_SELECT_DIALOG_GETTED_ITEM"),
                                    () =>
                                    {
                                        itemCountText.text = PlayerPrefsEx.GetInt(GameConfig.SaveKey.FastItemCount.ToString()).ToString();
                                        ShowNativeAdvance(true);
                                    });
                            }
                            else
                            {
                                SceneSingleton<DialogManager>.Instance.ShowOkDialog(
                                    string.Empty,
                                    GameSingleton<LocalizeManager>.Instance.GetText("DIALOG_MOVIE_ERROR"), 
                                    ()=> {
                                        ShowNativeAdvance(true);
                                    }
                                );
                            }
                        });
                    }
                    else
                    {
                        ShowNativeAdvance(true);
                    }
                });
        }
        /// <summary>
        /// Offers the points of this result again in return for watching a video; the dialog text
        /// is formatted with addBasePoint.
        /// </summary>
        public void OnClickMoviePoint()
        {
            if (selected)
            {
                return;
            }

            ShowNativeAdvance(false);
            SceneSingleton<DialogManager>.Instance.ShowYesNoDialog(
                string.Empty,
                GameSingleton<LocalizeManager>.Instance.GetText("MAIN_DIALOG_MOVIE_POINT", addBasePoint),
                (result) =>
                {
                    if (result == (int)Client.Framework.UI.Dialog.DialogResult.Accept)
                    {
                        _FinishPoint();
                        GameSingleton<AdVideoManager>.Instance.Show(
                            (movieresult) =>
                            {
                                if (movieresult)
                                {
                                    //成果獲得
                                    pointButton.SetActive(false);

                                    // On success the point button is hidden and the saved total
                                    // rises by addBasePoint right away.
                                    PlayerPrefsEx.AddInt(GameConfig.SaveKey.CurrentPoint.ToString(), addBasePoint);


                                    SceneSingleton<DialogManager>.Instance.ShowOkDialog(
                                        string.Empty,
                                        GameSingleton<LocalizeManager>.Instance.GetText("MAIN_DIALOG_MOVIE_POINT_RESULT"),
                                        () => {
                                            // The shown count restarts from the 1.5-second wait
                                            // and adds addBasePoint on top of currentPoint, which
                                            // _FinishPoint has already brought up to date.
                                            step = Step.PointAnimationStart;
                                            addPoint = addBasePoint;
                                            getPointText.text = "+ " + addPoint.ToString();
                                            getPointText.gameObject.SetActive(true);
                                            ShowNativeAdvance(true);
                                        }
                                    );

                                }
                                else
                                {
                                    //失敗
                                    SceneSingleton<DialogManager>.Instance.ShowOkDialog(
                                        string.Empty,
                                        GameSingleton<LocalizeManager>.Instance.GetText("DIALOG_MOVIE_ERROR"),
                                        () => {
                                            ShowNativeAdvance(true);
                                        }
                                    );
                                }
                            }
                        );
                    }
                    else
                    {
                        ShowNativeAdvance(true);
                    }
                }
            );
        }
    }
}
