using UnityEngine;

namespace Data
{
    /// <summary>
    /// Plain holder with no parsing; both fields start at zero.
    /// </summary>
    public class FacilityData
    {
        public int id; // 시설 종류
        public int level; // 시설 등급
    }
}
