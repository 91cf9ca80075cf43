/*
 * Shows one guide panel at a time. Each public method hides the whole guideButtons array and then
 * activates a single entry, so guideButtons needs at least nine entries. Start opens on entry 5,
 * the same one that AnimalAbilities shows.
 */
using UnityEngine;

public class GuideButtons : MonoBehaviour
{
    //changes the buttons depending on which info needs to be shown
    public GameObject[] guideButtons;
    // Start is called before the first frame update
    void Start()
    {
        ResetButtons();
        guideButtons[5].SetActive(true);
    }

    public void AnimalStatistics()
    {
        ResetButtons();
        guideButtons[0].SetActive(true);
    }

    public void Attacking()
    {
        ResetButtons();
        guideButtons[1].SetActive(true);
    }

    public void CounterAttacks()
    {
        ResetButtons();
        guideButtons[2].SetActive(true);
    }

    public void Focus()
    {
        ResetButtons();
        guideButtons[3].SetActive(true);
    }

    public void Berries()
    {
        ResetButtons();
        guideButtons[4].SetActive(true);
    }

    public void AnimalAbilities()
    {
        ResetButtons();
        guideButtons[5].SetActive(true);
    }

    public void Flanking()
    {
        ResetButtons();
        guideButtons[6].SetActive(true);
    }

    public void CombatWheel()
    {
        ResetButtons();
        guideButtons[7].SetActive(true);
    }

    public void FieldTiles()
    {
        ResetButtons();
        guideButtons[8].SetActive(true);
    }

    void ResetButtons()
    {
        // Hides every entry, closing whatever panel was open before the next one is shown.
        for(int i = 0; i < guideButtons.Length; i++)
        {
            guideButtons[i].SetActive(false);
        }
    }
}
