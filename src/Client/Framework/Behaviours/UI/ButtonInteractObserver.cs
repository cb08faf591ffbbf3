using Client.Framework.Core;

namespace Client.Framework.Behaviours.UI
{
    /// <summary>
    /// A button that the screens show or hide.
    /// </summary>
    public class ButtonInteractObserver : SystemBehaviour
    {
        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }
    }
}
