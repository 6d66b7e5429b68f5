using UnityEngine;

/// <summary>
/// Holds the speeds of the background, the ship and the falling sides.
/// </summary>
public class SpeedControl : MonoBehaviour {

    public float BgSpeed = 0.005f;
    public float PlayerMoveSpeed;
    public float SideSpeed;

    /// <summary>
    /// Sets the speeds a round starts with.
    /// </summary>
    public void Init()
    {
        PlayerMoveSpeed = 10f;
        SideSpeed = 4f;
    }
}
