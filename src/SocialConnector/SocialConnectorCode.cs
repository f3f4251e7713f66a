/*
 * Unity component that forwards text, and optionally an image path, to SocialConnector.Share.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SocialConnector
{
    public class SocialConnectorCode : MonoBehaviour
    {
        // TEXT ONLY Example
        public void ShareText(string str)
        {
            // A null image path is the only difference from ShareTextWithImage; both pass an empty
            // second argument.
            SocialConnector.Share(str, "", null);
        }

        // IMAGE and TEXT Example
        public void ShareTextWithImage(string str, string image_path)
        {
            SocialConnector.Share(str, "", image_path);
        }
    }
}
