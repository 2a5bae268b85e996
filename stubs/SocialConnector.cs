/*
 * Stand-in for the share plug-in (there is no phone share sheet here, and not the plug-in's code):
 * Share prints the text, the url and the image path.
 */
namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url, string textureUrl)
        {
            System.Console.WriteLine("Share: " + text + "\nurl: " + url + "\nimage: " + textureUrl);
        }
    }
}
