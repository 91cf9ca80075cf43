using UnityEngine;

/// <summary>
/// Turns left clicks on the combat grid into placing, moving, attacking or aiming an ability, and
/// holds the combat markers and portraits other scripts spawn or show.
/// </summary>
public class MouseInput : MonoBehaviour
{
    public static MouseInput instance;

    public GameObject attackParticle;
    public GameObject partyHighlighter;
    public GameObject playerHighlightPrefab;
    public GameObject abilityHighlighter;
    public GameObject flankPrefab;

    // Indexed like PartyDatabase's members.
    public Sprite[] portraits;
    public Sprite wolfCubPortrait;

    [HideInInspector] public GameObject currentPlayerHighlighter;
    [HideInInspector] public bool waitingforAbility;
    [HideInInspector] public bool canSwitch;
    [HideInInspector] public CombatManager combatManager;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // Only a click on a grid cell counts; anything else is ignored.
            if (Physics.Raycast(ray, out hit))
            {
                SingleCell cell = hit.transform.GetComponent<SingleCell>();
                if (cell != null)
                {
                    CellClicked(cell);
                }
            }
        }
    }

    /// <summary>
    /// Placing the party comes first, then for the member in turn a waiting ability, a waiting
    /// attack, and otherwise a move inside the range drawn by Move.
    /// </summary>
    void CellClicked(SingleCell cell)
    {
        if (combatManager.waitingForPlayerInput)
        {
            combatManager.MoveToStartingPosition(cell.cellIndex);
            return;
        }

        GameObject current = TurnManager.instance.currentPlayer;
        if (current == null)
        {
            return;
        }

        if (waitingforAbility)
        {
            current.GetComponent<BaseAbility>().DelayedAbilityEffect(cell);
        }
        else if (current.GetComponent<PlayerAttacks>().waitingForAttackInput)
        {
            current.GetComponent<PlayerAttacks>().CheckAttackedCell(cell.cellIndex);
        }
        else
        {
            current.GetComponent<PartyMemberClass>().CheckMouseDownRange(cell.cellIndex);
        }
    }
}
