/// <summary>
/// Enums and interfaces for animation attribute values: blend operations and targets, play
/// directions, inheritance, interpolation kinds and format versions, plus contracts for setting,
/// cloning and interpolating values.
/// </summary>
public enum SsAlphaBlendOperation
{
    Non,
    Mix,
    Mul,
    Add,
    Sub,
    /// <summary>
    /// Num comes after the five real members, so its value 5 counts them.
    /// </summary>
    Num,
}

public enum SsAnimeFormatVersion
{
    /// <summary>
    /// These version values are not sequential, so compare them by their numeric values.
    /// </summary>
    V100 = 65648,
    V199 = 104704,
    V200 = 131072,
    V300 = 196608,
    V315 = 201984,
    V320 = 204800,
    V332 = 209408,
    V400 = 262144,
}

public enum SsAnimePlayDirection
{
    Forward,
    Reverse,
    RoundTrip,
    ReverseRoundTrip,
}


/// <summary>
/// SetValue takes an untyped object, so implementers receive values of any runtime type.
/// </summary>
public interface SsAttrValue
{
    bool HasValue { get; }
    int RefKeyIndex { get; set; }

    void SetValue(object v);
}

public interface SsAttrValueInterface
{
    SsAttrValueInterface Clone();
}

public enum SsColorBlendOperation
{
    Non,
    Mix,
    Mul,
    Add,
    Sub,
    Num,
}

public enum SsColorBlendTarget
{
    None,
    Overall,
    Vertex,
    Num,
}
public enum SsInheritanceType
{
    Parent,
    Self,
    Num,
}

public interface SsInterpolatable
{
    /// <summary>
    /// Both methods take a curve, a time, start and end values, and integer start and end times.
    /// </summary>
    SsInterpolatable GetInterpolated(SsCurveParams curve, float time, SsInterpolatable startValue, SsInterpolatable endValue, int startTime, int endTime);
    SsInterpolatable Interpolate(SsCurveParams curve, float time, SsInterpolatable startValue, SsInterpolatable endValue, int startTime, int endTime);
}

public enum SsInterpolationType
{
    None,
    Linear,
    Hermite,
    Bezier,
    Num,
}
