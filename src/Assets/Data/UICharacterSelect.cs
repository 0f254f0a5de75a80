// The character-select screen's choices, read by the shop and the level.
public static class UICharacterSelect
{
    public static Global.CharIndex SelectCharacterType = Global.CharIndex.Gunner;
    public static StriveEnums.TextDataEnum LanguageType = StriveEnums.TextDataEnum.ENGLISH;
}
