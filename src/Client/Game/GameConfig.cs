namespace Client.Game
{
    /// <summary>
    /// Keys of the values that the game saves.
    /// </summary>
    public static class GameConfig
    {
        public enum SaveKey
        {
            ReplayMode,
            RemoveAd,
            FastItemCount,
            CurrentPoint,
        }
    }
}
