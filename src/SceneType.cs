/// <summary>
/// The scene a settings popup is opened from: the stage map or a game.
/// </summary>
public enum SceneType
{
    STAGE,
    GAME
}
