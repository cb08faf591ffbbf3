/*
 * Shows scenario scenes: a line of text, an optional background sprite, a colored back panel and a
 * shake effect on the background.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Framework.Core;
using DG.Tweening;

namespace Client.Game.View.UI
{
    public class ScenarioContainer : SystemBehaviour
    {
        [SerializeField]
        GameObject root;
        [SerializeField]
        Text comment;
        [SerializeField]
        public Text loadingText;
        [SerializeField]
        Image bgImage;
        [SerializeField]
        Image backImage;

        public void SetText(string text)
        {
            root.SetActive(true);
            comment.text = text;

            // The loading text appears only when the given text is null or empty.
            loadingText.gameObject.SetActive(string.IsNullOrEmpty(text));
        }
        public void SetTextColor(Color color)
        {
            comment.color = color;
            loadingText.color = color;
        }
        public void SetBg(string bg)
        {
            if (string.IsNullOrEmpty(bg))
            {
                bgImage.gameObject.SetActive(false);
            }
            else
            {
                bgImage.gameObject.SetActive(true);
                // The sprite is loaded by name from Sprites/Scenarios/Bgs; a null or empty name
                // hides the background instead.
                bgImage.sprite = GameSingleton<ResourceManager>.Instance.GetSprite("Sprites/Scenarios/Bgs/" + bg, bg);
            }
        }
        public void SetBackColor(Color color)
        {
            backImage.gameObject.SetActive(true);
            backImage.color = color;
        }
        public void Shake(System.Action onComplete)
        {
            var rect = bgImage.GetComponent<RectTransform>();
            // DOTween shakes the anchor position for 1 second with strength 30 and vibrato 10,
            // then calls onComplete, which must not be null.
            rect.DOShakeAnchorPos(1, 30, 10, 90, false, true).OnComplete(() => {
                onComplete();
            });
        }
        public void Hide()
        {
            root.SetActive(false);
        }
    }
}
