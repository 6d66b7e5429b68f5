using UnityEngine;

/// <summary>
/// Static pause event shared by the game systems.
/// </summary>
public class GameDelegetControl  {

    /// <summary>
    /// The argument is true when pausing and false when resuming.
    /// </summary>
    public delegate void GamePause(bool IsPause);
    public static GamePause gamePause;

}
