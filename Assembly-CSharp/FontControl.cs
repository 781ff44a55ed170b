/// <summary>
/// 字体控制: the language in force, set from the settings.
/// </summary>
public static class FontControl
{
    public static LanguageType _LanguageType;
}
