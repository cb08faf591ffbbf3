/*
 * Shows a score as text and as a fill bar, with a row of star objects that all start hidden.
 */
using Client.Framework.Core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Client.Game.UI
{
    public class ScorePanel : SystemBehaviour
    {
        [SerializeField]
        Text scoreText;
        [SerializeField]
        Image barImage;
        [SerializeField]
        List<GameObject> starList;

        void Start()
        {
            foreach (var star in starList)
            {
                SetStar(star, false);
            }
        }
        public void SetScore(int min, int middle, int max)
        {
            scoreText.text = middle.ToString();
            // The fill is where middle sits between min and max: min 0, middle 25 and max 100 give
            // 0.25.
            barImage.fillAmount = (float)(middle - min) / (max - min);
        }
        public void SetStar(GameObject obj, bool active)
        {
            obj.SetActive(active);
        }
    }
}
