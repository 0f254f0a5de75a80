// Text ids used by name; the value is the text id (the trailing number where that id has the same text).
public enum TextIndex
{
    PAUSE_TEXT_ID_6 = 6,
    PAUSE_TEXT_ID_7 = 7,
    SHOP_TEXT_ID_9 = 9,
    SHOP_TEXT_ID_10 = 10,
    SHOP_TEXT_ID_11 = 1011,
    HELP_TEXT_ID_12 = 12,
    HELP_TEXT_ID_13 = 13,
    HELP_TEXT_ID_14 = 14,
    HELP_TEXT_ID_15 = 15,
}
