using UnityEngine;

/// <summary>
/// Static pause event shared by the game systems.
/// </summary>
public class GameDelegetControl  {

    /// <summary>
    /// Despite its name, the argument is true when pausing and false when resuming.
    /// </summary>
    public delegate void GamePause(bool IsPlay);
    public static GamePause gamePause;

}
