/*
 * Fills a row of text fields with a party member's name and stats from PartyDatabase.instance.
 * Start shows member 0, and UpdateBanner shows member id, swapping the portrait only when a sprite
 * is given and also showing that member's ability description from the AbilityManager on
 * PartyManager.instance. textValues needs at least six entries, in the order name, health, attack,
 * defence, focus, speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsBanner : MonoBehaviour
{
    public Image portraitIcon;
    public Text abilityDescText;
    public Text[] textValues;


    private void Start()
    {
        textValues[0].GetComponent<Text>().text = PartyDatabase.instance.members[0].memberName;
        // Health is shown as current over maximum, e.g. "Health: 7/10".
        textValues[1].GetComponent<Text>().text = "Health: " + PartyDatabase.instance.members[0].memberCurrentHealth.ToString() + "/" + PartyDatabase.instance.members[0].memberHealth.ToString();
        textValues[2].GetComponent<Text>().text = "Attack: " + PartyDatabase.instance.members[0].memberAttack.ToString();
        textValues[3].GetComponent<Text>().text = "Defence: " + PartyDatabase.instance.members[0].memberDefence.ToString();
        textValues[4].GetComponent<Text>().text = "Focus: " + PartyDatabase.instance.members[0].memberFocus.ToString();
        textValues[5].GetComponent<Text>().text = "Speed: " + PartyDatabase.instance.members[0].memberSpeed.ToString();
    }

    /// <summary>
    /// Updates the stats banner with the relevant animal stats and description
    /// </summary>
    /// <param name="currentIcon"> Current icon being displayed </param>
    /// <param name="id"> Id of who is currently being displayed</param>
    public void UpdateBanner(Sprite currentIcon,int id)
    {
        // A null sprite leaves the previous portrait in place while the text still changes.
        if(currentIcon != null)
        {
            portraitIcon.sprite = currentIcon;
        }

        textValues[0].GetComponent<Text>().text = PartyDatabase.instance.members[id].memberName;
        textValues[1].GetComponent<Text>().text = "Health: " + PartyDatabase.instance.members[id].memberCurrentHealth.ToString() + "/" + PartyDatabase.instance.members[id].memberHealth.ToString();
        textValues[2].GetComponent<Text>().text = "Attack: " + PartyDatabase.instance.members[id].memberAttack.ToString();
        textValues[3].GetComponent<Text>().text = "Defence: " + PartyDatabase.instance.members[id].memberDefence.ToString();
        textValues[4].GetComponent<Text>().text = "Focus: " + PartyDatabase.instance.members[id].memberFocus.ToString();
        textValues[5].GetComponent<Text>().text = "Speed: " + PartyDatabase.instance.members[id].memberSpeed.ToString();

        // The same id indexes both the members list and abilityDescriptions, so it must be valid
        // in both and the two must list members in the same order.
        abilityDescText.text = PartyManager.instance.GetComponent<AbilityManager>().abilityDescriptions[id].text;

    }



}
