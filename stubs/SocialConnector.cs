// Stand-in for the SocialConnector plug-in (not the plug-in itself): the device's share sheet is
// not rebuilt, so what is shared is printed.
using System;

namespace SocialConnector
{
    public class SocialConnector
    {
        public static void Share(string text, string url, string textureUrl)
        {
            Console.WriteLine("Share: " + text + (string.IsNullOrEmpty(url) ? "" : " " + url) + (string.IsNullOrEmpty(textureUrl) ? "" : " [image " + textureUrl + "]"));
        }
    }
}
