/// <summary>
/// Tags, animator names and game types that the scripts share.
/// </summary>
public class Constants
{
    public const string PlayerTag = "Player";
    public const string pooltrigger = "PoolTrigger";
    public const string EnableLeft = "EnableLeft";
    public const string EnableRight = "EnableRight";
    public const string EndlessGame = "EndlessGame";
    public const string LevelGame = "LevelGame";
}
