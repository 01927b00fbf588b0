/// <summary>
/// Kept as an int in the options, so values are only appended.
/// </summary>
public enum poserLanguage
{
    Korean,
    English,
    Japanese,
    ChineseSimplified,
    ChineseTraditional,
    Indonesian,
    Russian,
    German,
    Spanish,
    Portuguese,
    French,
    Polish,
    Vietnamese,
    Arabic,
    Hungary,
    Finland,
}
