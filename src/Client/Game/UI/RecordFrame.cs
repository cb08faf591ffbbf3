/*
 * Runs a panel that lists recorded clips as thumbnails, converts a chosen clip into a GIF and lets
 * the player share it. Show opens the panel and, on first use, clears old GIF files and starts
 * loading thumbnails. Update then drives a small state machine held in step. Clicking an
 * unconverted thumbnail asks RecordManager to save the GIF, after which Update waits for the file
 * and loads it into the matching preview image; a clip already converted is just selected. The
 * share button sends the path of the last selected GIF, and cancel runs the close callback and
 * hides the panel.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using Client.Framework.Core;
using System.Linq;
using UnityEngine.UI;
using Client.Framework.Localization;
using Client.Framework.Behaviours;
using Client.Framework.Behaviours.UI;
using SocialConnector;

namespace Client.Game.UI
{
    public class RecordFrame : MonoBehaviour
    {
        /// <summary>
        /// Number of GIF slots: _Initialize deletes RecordGif0.gif through RecordGif3.gif, the same
        /// names that the already-converted branch of OnClickThumbnail rebuilds.
        /// </summary>
        const int GifMaxCount = 4;

        /// <summary>
        /// States read by Update. The panel moves from LoadInitThumbnail to Idle once all
        /// thumbnails are loaded. Each new conversion then goes Idle, CreatingGif, CreatingPreview,
        /// CreatingPreviewProgress and back to Idle, and OnClickThumbnail does nothing unless the
        /// state is Idle.
        /// </summary>
        enum Step
        {
            Idle,
            LoadInitThumbnail,
            CreatingGif,
            CreatingPreview,
            CreatingPreviewProgress,
        }

        [SerializeField]
        GameObject rootObject;
        [SerializeField]
        RectTransform selectFrame;
        [SerializeField]
        RectTransform convertFrame;
        [SerializeField]
        Text convertTitleText;
        [SerializeField]
        Text convertProgressText;

        /// <summary>
        /// thumbnailList, unigifImageList and timeTextList are indexed by record index, so each
        /// needs at least as many entries as RecordManager reports records.
        /// </summary>
        [SerializeField]
        List<RawImage> thumbnailList;
        [SerializeField]
        List<UniGifImageCustom> unigifImageList;
        [SerializeField]
        List<Text> timeTextList;
        [SerializeField]
        ButtonInteractObserver tweetButton;
        [SerializeField]
        ButtonInteractObserver closeButton;
        [SerializeField]
        Sprite iconSprite;
        [SerializeField]
        Image shareIcon;
        [SerializeField]
        Text shareText;

        [HideInInspector]
        public int stageIndex;
        [HideInInspector]
        public int deadCount;

        /// <summary>
        /// Set by the first _Initialize, so later Show calls keep thumbnails, conversions and
        /// selection instead of resetting them.
        /// </summary>
        bool initialize;
        int selectIndex;
        int loadThumbnailIndex;
        /// <summary>
        /// Index whose GIF is waiting to be loaded into its preview, or -1 when there is none; the
        /// CreatingPreview step only acts while it is 0 or more.
        /// </summary>
        int replaceGifIndex = -1;
        /// <summary>
        /// Path of the most recent GIF, taken from RecordManager's save callback or rebuilt from
        /// the index; OnClickTweet shares this file.
        /// </summary>
        string replacedGifPath;
        /// <summary>
        /// Preview load progress from 0 to 1, written by the UniGif progress callback and shown as
        /// a percentage by Update.
        /// </summary>
        float createGifProgress;
        /// <summary>
        /// Record indices whose GIF has been saved since the panel was first initialized, so a
        /// second click only reselects instead of converting again.
        /// </summary>
        List<int> convertedList = new List<int>();

        Step step;
        System.Action onClosed = () => { };
        [HideInInspector]
        public List<int> recordTimeList = new List<int>();

        /// <summary>
        /// Stores onClose before toggling the root; passing false with null, as OnClickCancel does,
        /// hides the panel and clears the callback.
        /// </summary>
        public void Show(bool active, System.Action onClose)
        {
            onClosed = onClose;
            rootObject.SetActive(active);

            if (active)
            {
                _Initialize();
            }
        }
        /// <summary>
        /// Frame画面が可視状態にあるか？
        /// </summary>
        public bool IsActive()
        {
            return rootObject.activeSelf;
        }
        /// <summary>
        /// The caution dialog check runs on every show, even after initialization, as long as the
        /// saved ReplayMode value is still 0.
        /// </summary>
        void _Initialize()
        {
            if (PlayerPrefsEx.GetInt(GameConfig.SaveKey.ReplayMode.ToString()) == 0)
            {
                // The close button stays hidden until the player answers, and either answer shows
                // it again; accepting also stores 1, so the dialog is skipped next time.
                closeButton.SetActive(false);
                SceneSingleton<Client.Framework.UI.Dialog.DialogManager>.Instance.ShowYesNoDialog(
                    string.Empty,
                    GameSingleton<LocalizeManager>.Instance.GetText("RECORD_CATION_DIALOG"),
                    (result) =>
                    {
                        //OK
                        if (result == (int)Client.Framework.UI.Dialog.DialogResult.Accept)
                        {
                            PlayerPrefsEx.SetInt(GameConfig.SaveKey.ReplayMode.ToString(), 1);
                            SceneSingleton<Client.Framework.UI.Dialog.DialogManager>.Instance.ShowOkDialog(
                                string.Empty,
                                GameSingleton<LocalizeManager>.Instance.GetText("RECORD_CATION_SWITCH_DIALOG"),
                                () => { });

                            closeButton.SetActive(true);
                        }
                        //NO!
                        else
                        {
                            closeButton.SetActive(true);
                        }
                    }
                );
            }

            if (initialize)
            {
                return;
            }

            shareText.text = GameSingleton<LocalizeManager>.Instance.GetText("RECORD_BUTTON2");

            initialize = true;
            selectIndex = -1;
            replaceGifIndex = -1;
            // Shows the close button only when ReplayMode is already on, in line with the dialog
            // branch above.
            closeButton.SetActive(PlayerPrefsEx.GetInt(GameConfig.SaveKey.ReplayMode.ToString()) != 0);
            tweetButton.SetActive(false);
            selectFrame.gameObject.SetActive(false);
            convertFrame.gameObject.SetActive(false);

            //Gifファイルを全て削除する
            var outputDir = Application.persistentDataPath;
            // Removes GIFs left from earlier sessions, so an old file cannot satisfy the
            // File.Exists wait in the CreatingPreview step.
            for (int i = 0; i < GifMaxCount; i++)
            {
                var outPath = Path.Combine(outputDir, "RecordGif" + i + ".gif");
                if (System.IO.File.Exists(outPath))
                {
                    System.IO.File.Delete(outPath);
                }
            }

            loadThumbnailIndex = 0;

            // Thumbnails stay hidden until their texture arrives in Update.
            foreach(var thumbnail in thumbnailList)
            {
                thumbnail.gameObject.SetActive(false);
            }

            step = Step.LoadInitThumbnail;
        }
        void Update()
        {
            switch (step)
            {
                // loadThumbnailIndex only advances inside the texture callback, so this step stays
                // on the same index until its texture arrives, and switches to Idle once the index
                // reaches RecordCount.
                case Step.LoadInitThumbnail:
                    {
                        //サムネイルの読み込み
                        if (loadThumbnailIndex < SceneSingleton<RecordManager>.Instance.RecordCount())
                        {
                            SceneSingleton<RecordManager>.Instance.GetThumbnailTexture(
                                loadThumbnailIndex,
                                (texture) =>
                                {
                                    thumbnailList[loadThumbnailIndex].texture = texture;
                                    thumbnailList[loadThumbnailIndex].gameObject.SetActive(true);
                                    // Formats the ten-second window of the clip: a start of 75
                                    // seconds gives 1:15 - 1:25, and 55 gives 0:55 - 1:05.
                                    int timeA = recordTimeList[loadThumbnailIndex];
                                    int minA = timeA / 60;
                                    int secA = timeA % 60;
                                    int timeB = (timeA + 10);
                                    int minB = timeB / 60;
                                    int secB = timeB % 60;
                                    timeTextList[loadThumbnailIndex].text = string.Format("{0:D1}:{1:D2} - {2:D1}:{3:D2}", minA, secA, minB, secB);
                                    loadThumbnailIndex++;
                                }
                            );
                        }
                        else
                        {
                            step = Step.Idle;
                        }
                    }
                    break;
                case Step.CreatingGif:
                    {
                        // RecordManager.progress is read as a 0 to 1 fraction, so 0.456 is shown
                        // as 45.6%.
                        if(convertFrame.gameObject.activeSelf)
                        {
                            convertProgressText.text = string.Format("{0:F1}%", SceneSingleton<RecordManager>.Instance.progress * 100f);
                        }
                    }
                    break;
                case Step.CreatingPreview:
                    {
                        // Shows the saving title until the GIF file appears on disk; until then
                        // the step stays CreatingPreview and checks again every frame.
                        if (replaceGifIndex >= 0)
                        {
                            convertTitleText.text = GameSingleton<LocalizeManager>.Instance.GetText("RECORD_FILE_SAVE");
                            convertProgressText.text = string.Empty;

                            if (System.IO.File.Exists(replacedGifPath))
                            {
                                convertTitleText.text = GameSingleton<LocalizeManager>.Instance.GetText("RECORD_PREVIEW");
                                convertProgressText.text = string.Format("{0:F1}%", createGifProgress * 100f);

                                // The preview load starts only while the panel is visible; while
                                // it is hidden the step keeps waiting here. Switching to
                                // CreatingPreviewProgress before Load keeps this branch from
                                // starting a second load on later frames.
                                if (rootObject.activeSelf)
                                {
                                    Debug.Log("replaceIndex:" + replaceGifIndex);
                                    
                                    // Both buttons stay hidden while the preview loads and come
                                    // back in the completion callback.
                                    closeButton.SetActive(false);
                                    tweetButton.SetActive(false);
                                    step = Step.CreatingPreviewProgress;

                                    unigifImageList[replaceGifIndex].Load(
                                        replacedGifPath,
                                        (progress) =>
                                        {
                                            createGifProgress = progress;
                                        },
                                        () =>
                                        {
                                            convertFrame.gameObject.SetActive(false);
                                            tweetButton.SetActive(true);
                                            closeButton.SetActive(true);
                                            // The selection is made before replaceGifIndex is
                                            // reset, because _SelectFrame needs the index.
                                            _SelectFrame(replaceGifIndex);

                                            replaceGifIndex = -1;
                                            step = Step.Idle;
                                        }
                                    );
                                }
                            }
                        }
                    }
                    break;
                case Step.CreatingPreviewProgress:
                    {
                        convertProgressText.text = string.Format("{0:F1}%", createGifProgress * 100f);
                    }
                    break;
            }
        }

        /// <summary>
        /// サムネイルクリック
        /// </summary>
        public void OnClickThumbnail(int index)
        {
            // Clicks are ignored while thumbnails load or a conversion is running.
            if (step != Step.Idle)
            {
                return;
            }

            if (!convertedList.Contains(index))
            {
                // Places the progress overlay over the clicked thumbnail.
                convertFrame.localPosition = thumbnailList[index].rectTransform.localPosition;
                convertFrame.gameObject.SetActive(true);
                convertTitleText.text = GameSingleton<LocalizeManager>.Instance.GetText("RECORD_CONVERT");
                convertProgressText.text = "0.0%";

                step = Step.CreatingGif;
                // The callback marks the index as converted and passes its path to Update through
                // replaceGifIndex and replacedGifPath; the preview load itself happens in the
                // CreatingPreview step.
                SceneSingleton<RecordManager>.Instance.Save(
                    index,
                    (path) =>
                    {
                        convertedList.Add(index);

                        replaceGifIndex = index;
                        replacedGifPath = path;
                        createGifProgress = 0;

                        step = Step.CreatingPreview;
                    }
                );
            }
            else
            {
                // Already converted: selects it and rebuilds the file path with the naming that
                // _Initialize deletes, with progress set to full.
                _SelectFrame(index);

                replaceGifIndex = index;
                var outputDir = Application.persistentDataPath;
                replacedGifPath = Path.Combine(outputDir, "RecordGif" + replaceGifIndex + ".gif");
                createGifProgress = 1f;

                step = Step.Idle;
            }
        }
        void _SelectFrame(int index)
        {
            // Moves the selection highlight onto the thumbnail and hides the first Image found on
            // it or its children; RawImage is not an Image, so the thumbnail itself is not the one
            // hidden.
            selectFrame.localPosition = thumbnailList[index].rectTransform.localPosition;
            selectFrame.gameObject.SetActive(true);
            selectIndex = index;

            var image = thumbnailList[index].GetComponentInChildren<Image>();
            if (image != null)
            {
                image.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// ツイートボタン
        /// </summary>
        public void OnClickTweet()
        {
            // The localized share text is formatted with the stage index and the death count, and
            // the file shared is the last GIF selected or created.
            var shareText = GameSingleton<LocalizeManager>.Instance.GetText("RECORD_SHARE", stageIndex, deadCount);
            SocialConnector.SocialConnector.Share(shareText, "share.example/app", replacedGifPath);
        }

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        public void OnClickCancel()
        {
            // onClosed can be null after an earlier Show(false, null), hence the check.
            if (onClosed != null)
            {
                onClosed();
            }

            Show(false, null);
        }
    }
}
