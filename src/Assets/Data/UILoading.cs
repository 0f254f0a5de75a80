// Mode of the game being started: "Single", "Mulit_Lan" or "Mulit_Wan".
public static class UILoading
{
    public static string GAME_MODE = "Single";
}
