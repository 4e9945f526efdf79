/*
 * Holds an image URL and a redirect target, read either from a JSON object with adhocUrl and
 * adhocTarget keys or passed in directly.
 */
using UnityEngine;
using SimpleJSON;

namespace Data
{
    public class AdHocData
    {
        public string adhocUrl;
        public string adhocTarget;

        public AdHocData(string jsonStr)
        {
            JSONNode rootNode = JSON.Parse(jsonStr);
            adhocUrl = (string)rootNode["adhocUrl"];
            adhocTarget = (string)rootNode["adhocTarget"];
        }

        public AdHocData(string imageURL, string redirectURL)
        {
            adhocUrl = imageURL;
            adhocTarget = redirectURL;
        }
    }
}
