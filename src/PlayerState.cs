/*
 * The namespace-level player state that a few interactive objects compare by number with
 * Player.playerState; normalState is the value of Player.PlayerState.standing.
 */
namespace CynoNix
{
    public enum PlayerState
    {
        normalState = (int)Player.PlayerState.standing
    }
}
