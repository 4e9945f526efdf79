/*
 * Base for horse records, holding raw stats, skill factors and sex, with derived fractions and an
 * overall score. Each stat ratio maps 20 to 0 and 120 to 1 and is clamped outside that range, so
 * speed 70 gives 0.5 and speed 130 gives 1. The base overall weights speed and stamina twice as
 * heavily as the other four stats, and overallRatio divides it by 120.
 */
using UnityEngine;

public class HorseBaseData
{
    public int ID;
    public string name;
    public int hSex;
    public int color;
    public int track;
    public int distance;
    public int runType;
    public float speed;
    public float stamina;
    public float start;
    public float turn;
    public float gut;
    public float boost;

    /// <summary>
    /// HorseData fills all three skill factors from hSkillFact keys; HorseCardData sets only A and
    /// B.
    /// </summary>
    public int skillFact;
    public int skillFactA;
    public int skillFactB;

    public HorseBaseData() { }

    /// <summary>
    /// Virtual cast of hSex to Sex; setting it writes the integer back.
    /// </summary>
    public virtual Sex sex { get { return (Sex)hSex; } set { hSex = (int)value; } }

    /// <summary>
    /// 스피드 비율
    /// </summary>
    public float speedRatio { get { float value = speed; return Mathf.Clamp01((value - 20f) / 100f); } }

    /// <summary>
    /// 스테미나 비율
    /// </summary>
    public float staminaRatio { get { float value = stamina; return Mathf.Clamp01((value - 20f) / 100f); } }

    /// <summary>
    /// 스타트 비율
    /// </summary>
    public float startRatio { get { float value = start; return Mathf.Clamp01((value - 20f) / 100f); } }

    /// <summary>
    /// 코너링 비율
    /// </summary>
    public float turnRatio { get { float value = turn; return Mathf.Clamp01((value - 20f) / 100f); } }

    /// <summary>
    /// 근성 비율
    /// </summary>
    public float gutRatio { get { float value = gut; return Mathf.Clamp01((value - 20f) / 100f); } }

    /// <summary>
    /// 스퍼트 비율
    /// </summary>
    public float boostRatio { get { float value = boost; return Mathf.Clamp01((value - 20f) / 100f); } }

    /// <summary>
    /// 평균
    /// </summary>
    public virtual float overall { get { return (speed + stamina) / 2f / 2f + (start + turn + gut + boost) / 4f / 2f; } }

    /// <summary>
    /// 평균 비율(overall / 120f)
    /// </summary>
    public float overallRatio { get { return overall / 120; } }

    /// <summary>
    /// The default rank for any status is C; HorseData and HorseCardData override it.
    /// </summary>
    public virtual Rank GetRank(HorseStatus status)
    {
        return Rank.C;
    }
}
