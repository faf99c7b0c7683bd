using UnityEngine;

/// <summary>
/// Example script showing how you could dynamically equip items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Items always come from the first database; the list index is used as the item ID.
		var list = InvDatabase.list[0].items;
		if (list.Count == 0) return;
		// Quality ranges over 0 to 11, as Random.Range excludes the upper int bound.
		int max = 12;

		// Random item ID
		int id = Random.Range(0, list.Count);
		var template = list[id];

		// Create the item
		var item = new InvGameItem(id, template);
		item.quality = (InvGameItem.Quality)Random.Range(0, max);
		item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);

		// Equip the item
		equipment.Equip(item);
	}
}
