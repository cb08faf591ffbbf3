// Stand-in for the Unity Ads service (UnityEngine.Advertisements): a plain ad service that is ready and
// reports each video Finished, unless a test's own call names a placement unready or sets the result.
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
        public static System.Collections.Generic.List<string> unready = new System.Collections.Generic.List<string>();
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId)
        {
            return !unready.Contains(placementId);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            options.resultCallback(result);
        }
    }
}
