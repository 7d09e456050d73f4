// Stand-in for the RCC car-physics package, which can't be had here: only the members that the
// game calls, and no physics. Whoever drives an AI car sets its wayPointName and RemainsDistance.
using UnityEngine;

// The player's drive; PlayerPostionScript disables it when the player is eliminated.
public class RCC_CarControllerV3 : MonoBehaviour { }

// Its children are the checkpoints.
public class RCC_AIWaypointsContainer : MonoBehaviour { }

public class RCC_AICarController : MonoBehaviour
{
    public int wayPointName;
    public float RemainsDistance;
}
