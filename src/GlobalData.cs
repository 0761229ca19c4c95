/*
 * Names shared across scenes: COINS_STORAGE_VAR is the PlayerPrefs key of the coin balance.
 */
public class GlobalData
{
    public static readonly string COINS_STORAGE_VAR = "coins";
}
