using UnityEngine;

/// <summary>
/// One hex tile of the combat grid; the tile records who stands on it by writing its index into the
/// unit that enters.
/// </summary>
public class SingleCell : MonoBehaviour
{
    public int cellIndex;
    public Vector3 cellcubeCoordinates;

    public bool hasBeenVisited;
    public bool isFortified;
    public SingleCell cameFrom;
    public EnemyMovement enemySlot;
    public PlayerMovement partySlot;
    public int aiMovementValue;
    public bool isFlankPosition;
    public bool hasObstacle;

    //Combat Tiles
    public bool isMushroom;
    public bool isLongGrass;
    public bool isTunnel;

    private void OnTriggerEnter(Collider other)
    {
        // A Player-tagged object without PlayerMovement throws here, which is caught and logged so
        // that the enemy check below still runs.
        try
        {
            if (other.gameObject.tag == "Player")
            {
                //update current index of the tile that the player is currently on
                PlayerMovement incomingPlayer = other.GetComponent<PlayerMovement>();
                incomingPlayer.currentIndex = cellIndex;
            }
        }
        catch
        {
            Debug.LogWarning("This object does not have a Player Movement script");
        }


        // This part is not guarded, so an Enemy-tagged object without EnemyMovement throws.
        if (other.gameObject.tag == "Enemy")
        {
            //update current index of the tile that the enemy is currently on
            EnemyMovement incomingEnemy = other.GetComponent<EnemyMovement>();
            incomingEnemy.currentIndex = cellIndex;
        }
    }
}
