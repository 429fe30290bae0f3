// Stand-in for the 2D navigation agent asset (NavMeshAgent2D): it holds the settings the battle sets;
// the game moves its units itself. Not the asset's code.
using UnityEngine;

public class NavMeshAgent2D : MonoBehaviour
{
    public float speed = 3.5f;
    public bool isStopped;
    public Vector2 destination;
}
