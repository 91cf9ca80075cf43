/*
 * Lets a unit spend focus points to raise speed, attack or defence by one each, with flags
 * recording which boosts are active.
 */
using UnityEngine;

public class FocusCounter : MonoBehaviour
{
    public int currentFocus;
    BaseAnimalClass member;
    public bool speedUp, attackUp, defenceUp;

    void Start()
    {
        // The tag picks the stats component; a tag other than Player or Enemy leaves member null
        // and the focus read below throws.
        if (gameObject.tag == "Player")
        {
            member = GetComponent<PartyMemberClass>();
        }

        if (gameObject.tag == "Enemy")
        {
            member = GetComponent<EnemyClass>();
        }

        currentFocus = member.focus;
    }

    public void IncreaseSpeed()
    {
        // Spends one focus and raises the stat, e.g. focus 3 and speed 4 become 2 and 5;
        // DecreaseSpeed lowers speed back to 4 but leaves focus at 2.
        currentFocus--;
        member.speed++;
        speedUp = true;
    }

    public void DecreaseSpeed()
    {
        member.speed--;
        speedUp = false;
    }

    public void IncreaseAttack()
    {
        currentFocus--;
        member.attack++;
        attackUp = true;
    }

    public void DecreaseAttack()
    {
        member.attack--;
        attackUp = false;
    }

    public void IncreaseDefence()
    {
        currentFocus--;
        member.defence++;
        defenceUp = true;
    }

    public void DecreaseDefence()
    {
        member.defence--;
        defenceUp = false;
    }
}
