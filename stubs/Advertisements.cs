// Stand-in for the Unity Ads service (UnityEngine.Advertisements): a plain ad service that is ready and
// reports each video Finished, unless a test's own call sets ready or result otherwise.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady()
        {
            return ready;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            options.resultCallback(result);
        }
    }
}
