/*
 * These members are used only by name: DataTables.GetTextDataByID turns a member into its name
 * string, so renaming a member breaks its Text.txt lookup.
 */
namespace TextEnums
{
    // Named keys of the text table (Resources/Data/Text.txt).
    public enum TextDataEnum
    {
        PULSEWAVELEVELTEXT,
        MENU_SHOP_UPGRADE_TEXT,
        EQUIP_TURRET_LEVEL_1,
        SELECT_DIFFICULTY,
        MISSION_SELECT,
        HOST_GAME,
        WLAN_FUNCTION_TITLE,
        WLAN_FUNCTION_MESSAGE_1,
        WLAN_FUNCTION_MESSAGE_3,
        FACILITIES_LIFE,
        FACILITIES_ATTACK,
        FACILITIES_ATTACK_POW,
        FACILITIES_ATTACK_INTERVAL,
        FACILITIES_ATTACK_PHLANX_RANGE,
        SKILL_DURATION,
        SKILL_ENERGY,
        SKILL_VALKYRIE,
        SKILL_ATTACK_INTERVAL,
        APPLICATION_RADIUS,
        SKILL_SHIELD,
        SKILL_CD_TIME,
    }
}
