/*
 * Names image tile types; NUM comes last, so it equals six, the count of types.
 */
namespace Game1.Graphics
{
    public enum numIMAGE_TILETYPE
    {
        STANDARD,
        Background,             
        WhiteBox,
        RaceBakg,
        res640_480,
        TEXT,

        NUM
    }
}
