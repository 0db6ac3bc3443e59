/// <summary>
/// 缓动类型
/// </summary>
public enum EaseType
{
    /// <summary>
    /// Values run consecutively from 0, so inserting a member renumbers everything after it.
    /// </summary>
    easeInQuad = 0,
    easeOutQuad,
    easeInOutQuad,
    easeInCubic,
    easeOutCubic,
    easeInOutCubic,
    easeInQuart,
    easeOutQuart,
    easeInOutQuart,
    easeInQuint,
    easeOutQuint,
    easeInOutQuint,
    easeInSine,
    easeOutSine,
    easeInOutSine,
    easeInExpo,
    easeOutExpo,
    easeInOutExpo,
    easeInCirc,
    easeOutCirc,
    easeInOutCirc,
    linear,
    spring,
    easeInBounce,
    easeOutBounce,
    easeInOutBounce,
    easeInBack,
    easeOutBack,
    easeInOutBack,
    easeInElastic,
    easeOutElastic,
    easeInOutElastic,
    punch,
}

/// <summary>
/// 循环方式
/// </summary>
public enum LoopStyle
{
    /// <summary>
    /// Once is 0, so it is the default value for a LoopStyle field.
    /// </summary>
    Once = 0,
    Loop,
    PingPong,
}
