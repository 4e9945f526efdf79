/// <summary>
/// Turns a Rank value into a tk2d sprite name. RankIcon uses short names and falls back to C for
/// any value it does not list. RankIconSmall overrides Setup with prefixed names and, for an
/// unlisted value, leaves the sprite unchanged. Reset looks up the component's own tk2dSprite only
/// when the field is empty.
/// </summary>
public class RankIcon: UIComponent
{
    private const string C   = "C";
    private const string B   = "B";
    private const string A   = "A";
    private const string S   = "S";
    private const string SS  = "SS";
    private const string SSS = "SSS";

    public tk2dSprite sprite;

    public virtual void Setup(Rank rank)
    {
        switch (rank)
        {
            case Rank.C:
                sprite.SetSprite(C);
                break;

            case Rank.B:
                sprite.SetSprite(B);
                break;

            case Rank.A:
                sprite.SetSprite(A);
                break;

            case Rank.S:
                sprite.SetSprite(S);
                break;

            case Rank.SS:
                sprite.SetSprite(SS);
                break;

            case Rank.SSS:
                sprite.SetSprite(SSS);
                break;

            default:
                sprite.SetSprite(C);
                break;
        }
    }

    public void Reset()
    {
        if (sprite == null)
            sprite = GetComponent<tk2dSprite>();
    }
}

/// <summary>
/// Its private constants hide the base class constants of the same names, so the override's switch
/// resolves to the prefixed sprite names.
/// </summary>
public class RankIconSmall: RankIcon
{
    private const string C   = "Icon_RankWithoutBG_C";
    private const string B   = "Icon_RankWithoutBG_B";
    private const string A   = "Icon_RankWithoutBG_A";
    private const string S   = "Icon_RankWithoutBG_S";
    private const string SS  = "Icon_RankWithoutBG_SS";
    private const string SSS = "Icon_RankWithoutBG_SSS";

    public override void Setup(Rank rank)
    {
        switch (rank)
        {
            case Rank.C:
                sprite.SetSprite(C);
                break;

            case Rank.B:
                sprite.SetSprite(B);
                break;

            case Rank.A:
                sprite.SetSprite(A);
                break;

            case Rank.S:
                sprite.SetSprite(S);
                break;

            case Rank.SS:
                sprite.SetSprite(SS);
                break;

            case Rank.SSS:
                sprite.SetSprite(SSS);
                break;
        }
    }
}
