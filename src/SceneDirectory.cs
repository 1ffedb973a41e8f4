/// <summary>
/// Gathers scene name strings as constants, one for the main game scene and the rest for UI
/// screens, so callers share one spelling of each.
/// </summary>
public class SceneDirectory
{
    public const string MAIN_GAME_SCENE = "SameGame";

    public const string UI_MAIN_MENU = "main_menu";
    public const string UI_SHOPPING_SCREEN = "shopping_screen";
    public const string UI_SETTINGS_SCREEN = "settings";
    public const string UI_LOADING_SCREEN = "loading_screen";
    public const string UI_PURCHASE_COINS = "purchase_coins";
    public const string UI_CREDITS_SCREEN = "credits_screen";
    public const string UI_COIN_OPPORTUNITIES = "coin_opportunities";
}
