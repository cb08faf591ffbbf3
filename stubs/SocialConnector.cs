// Stand-in for the SocialConnector plug-in, the phone's share sheet: it keeps what was last shared.
namespace SocialConnector
{
    public static class SocialConnector
    {
        public static string lastText;
        public static string lastUrl;
        public static string lastImagePath;

        public static void Share(string text, string url, string imagePath)
        {
            lastText = text;
            lastUrl = url;
            lastImagePath = imagePath;
        }
    }
}
