// Stand-in for the NGUI UI kit: the widgets (UILabel.text, UISprite.spriteName), NGUITools.RandomRange
// and the inventory example's classes, written from what EquipItems, EquipRandomItem, LoadAnim and
// GlassesListManager call. An equipped item is kept in InvEquipment.equippedItems and logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
}

public static class NGUITools
{
    /// <summary>An int from min to max, both included.</summary>
    public static int RandomRange(int min, int max)
    {
        return min >= max ? min : Random.Range(min, max + 1);
    }
}

public class InvBaseItem
{
    public string name;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}

public class InvGameItem
{
    public enum Quality { Junk, Poor, Common, Fine, Good, Great, Rare, Superb, Masterful, Heroic, Mythic, Perfect }

    public int id;
    public InvBaseItem baseItem;
    public Quality quality = Quality.Common;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem baseItem)
    {
        this.id = id;
        this.baseItem = baseItem;
    }

    public string name { get { return baseItem == null ? null : quality + " " + baseItem.name; } }
}

/// <summary>A list of item templates; every loaded database is in InvDatabase.list.</summary>
public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> all = new List<InvDatabase>();
    public List<InvBaseItem> items = new List<InvBaseItem>();

    public static InvDatabase[] list { get { return all.Where(d => d != null).ToArray(); } }

    void Awake() { all.RemoveAll(d => d == null); all.Add(this); }

    /// <summary>The template at that index of the first database, or null.</summary>
    public static InvBaseItem FindByID(int id)
    {
        var first = list.FirstOrDefault();
        return first != null && id >= 0 && id < first.items.Count ? first.items[id] : null;
    }
}

public class InvEquipment : MonoBehaviour
{
    public List<InvGameItem> equippedItems = new List<InvGameItem>();

    public void Equip(InvGameItem item)
    {
        equippedItems.Add(item);
        Debug.Log("Equipped " + item.name + ", level " + item.itemLevel);
    }
}
