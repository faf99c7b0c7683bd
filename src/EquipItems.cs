/*
 * Equips items once at start: each configured ID is looked up in the item database, and a new item
 * with random quality and level is equipped on this object's equipment component, which is added
 * when missing.
 */
using UnityEngine;

/// <summary>
/// Example script showing how you could dynamically equip item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			int max = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem template = InvDatabase.FindByID(id);

				if (template != null)
				{
					InvGameItem item = new InvGameItem(id, template);
					item.quality = (InvGameItem.Quality)Random.Range(0, max);
					item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);

					// Equip the item
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// Reached even when the list is empty, so the script always removes itself after Start.
		Destroy(this);
	}
}
