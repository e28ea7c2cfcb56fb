// Stands in for SpriteStudio's SsCurveParams: the curve between two keys, named in the game's SsValueDefine.cs signatures only.
public class SsCurveParams
{
}
