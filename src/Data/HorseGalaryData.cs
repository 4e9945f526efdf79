/*
 * Reads one gallery entry from a JSON array by position: ID, name, rank, sex, color, track, sire
 * and dam. isOwned is not in the array and stays false unless assigned after construction.
 */
using UnityEngine;
using SimpleJSON;
using Data;

namespace Data
{
    public class HorseGalaryData
    {
        public int galaryID;
        public string name;
        public int rank;
        public int sex;
        public int color;
        public int track;
        public string sire;
        public string dam;
        public bool isOwned;

        public HorseGalaryData(string jsonStr)
        {
            JSONNode rootNode = JSON.Parse(jsonStr);

            galaryID = rootNode[0].AsInt;
            name = (string)rootNode[1];
            rank = rootNode[2].AsInt;
            sex = rootNode[3].AsInt;
            color = rootNode[4].AsInt;
            track = rootNode[5].AsInt;
            sire = (string)rootNode[6];
            dam = (string)rootNode[7];
        }
    }
}
