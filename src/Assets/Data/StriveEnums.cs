namespace StriveEnums
{
    // Language of the texts.
    public enum TextDataEnum
    {
        ENGLISH,
        ARABIC,
    }
}
