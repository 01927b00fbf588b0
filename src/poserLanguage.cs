// kept as an int in the options: append only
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
