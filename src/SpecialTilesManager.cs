using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Manages the description of where the players characters are on the combat grid
/// </summary>
public class SpecialTilesManager : MonoBehaviour
{
    public TextAsset[] specialTilesDescriptions;
	
    /// <summary>
    /// Checks whether the hex that the players character's are on is a special hex, and returns a string with the description,
    /// otherwise returns a string saying it is just a normal hex
    /// </summary>
    /// <param name="cell"> The cell that the player controlled characters are on</param>
    /// <returns></returns>
    public string GetTileDesription(SingleCell cell)
    {
        // Checks run in order mushroom, long grass, tunnel, so a cell with several flags gets the
        // first match. The array needs at least three entries, indexed 0, 1 and 2 in that order.
        if (cell.isMushroom)
        {
            return specialTilesDescriptions[0].text;
        }

        if (cell.isLongGrass)
        {
            return specialTilesDescriptions[1].text;
        }

        if (cell.isTunnel)
        {
            return specialTilesDescriptions[2].text;
        }

        // Returned for any cell with none of the three flags set.
        return "This is a just a normal tile...";
    }

}
