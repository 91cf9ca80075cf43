using UnityEngine;

//set to flat side up for regular hex shape

//determines the width and height of the hexagon sprite
public static class HexData
{
	public const float outerRadius = 1.7f;
	/// <summary>
	/// innerRadius is outerRadius · √3/2, e.g. 1.7 × 0.8660254 ≈ 1.4722432.
	/// </summary>
	public const float innerRadius = 1.4722432f;
}
