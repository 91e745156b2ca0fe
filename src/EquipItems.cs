using UnityEngine;

/// <summary>
/// Add this script somewhere on the gameobject that has InvEquipment, then assign ID to all the items you
/// want it to equip and you're done. The script will equip the specified gear onto the character, then
/// delete itself.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// List of item IDs to equip, when the game/level starts.
	/// </summary>

	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equip = GetComponent<InvEquipment>();

			// Adds InvEquipment when missing, so the script also works on a bare object.
			if (equip == null)
				equip = gameObject.AddComponent<InvEquipment>();

			int qualityCount = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(id);

				if (bi != null)
				{
					InvGameItem gi = new InvGameItem(id, bi);
					// Integer Random.Range excludes the max, so quality falls in 0 to 11.
					gi.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
					gi.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					equip.Equip(gi);
				}
				else
				{
					// Unknown IDs are skipped with a warning and the loop continues.
					Debug.LogWarning("Can't resolve the item ID of " + id);
				}
			}
		}
		
		// Removes only this component, even when itemIDs is null or empty.
		Destroy(this);
	}
}
