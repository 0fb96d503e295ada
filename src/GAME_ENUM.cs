namespace GAME_ENUM
{
    // Screen ids for UIManager.ShowScreen, in the order of UIManager.screens.
    public static class SCREENS
    {
        public const int MAIN_MENU = 0;
        public const int GAME_OVER = 4;
    }
}
