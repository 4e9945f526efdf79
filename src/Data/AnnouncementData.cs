/*
 * Reads an announcement from a JSON array by position: title, content, sender, then endTime as an
 * integer.
 */
using UnityEngine;
using SimpleJSON;

namespace Data
{
    public class AnnouncementData
    {
        public string title;
        public string content;
        public string sender;
        public int endTime;

        public AnnouncementData(string jsonStr)
        {
            JSONNode root = JSON.Parse(jsonStr);

            title = (string)root[0];
            content = (string)root[1];
            sender = (string)root[2];
            endTime = root[3].AsInt;
        }
    }
}
