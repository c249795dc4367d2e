using UnityEngine;

/// <summary>
/// Sits on the main camera. fromReward is set when the reward was handed in from outside, so the
/// free reward timer is left alone.
/// </summary>
public class WorldGenerator : MonoBehaviour {
	public bool fromReward;
}
