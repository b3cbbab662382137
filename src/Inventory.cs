/*
 * Keeps item counts per profile, keyed by ItemID, and stores them as one PlayerPrefs string of
 * id=count pairs joined by '|'. The key is the profile prefix plus "Inventory". The constructor
 * loads at once; changes stay in memory until Save. Add and Remove raise optional callbacks, and
 * SetItemCount does not.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public class Inventory
{
    private const string KeyInventory = "Inventory";

    private const char ItemsSeparator = '|';
    private const char IDValueSeparator = '=';

    public InventoryCallback ItemAdded;
    public InventoryCallback ItemRemoved;

    private readonly string _profilePrefix;
    /// <summary>
    /// The comparer hashes an id by its integer value and compares ids directly.
    /// </summary>
    private readonly Dictionary<ItemID, int> _items = new Dictionary<ItemID, int>(new ItemIDComparer());

    public Inventory(string profilePrefix)
    {
        _profilePrefix = profilePrefix;
        Load();
    }

    /// <summary>
    /// Lists only ids with a positive count, sorted by enum value; entries at zero or below stay
    /// stored but are left out.
    /// </summary>
    public ItemID[] ItemsIDs
    {
        get
        {
            List<ItemID> itemsIDs = new List<ItemID>();
            foreach (ItemID itemID in _items.Keys)
            {
                if (_items[itemID] > 0)
                {
                    itemsIDs.Add(itemID);
                }
            }
            itemsIDs.Sort(new ItemIDComparer());
            return itemsIDs.ToArray();
        }
    }

    public void Load()
    {
        _items.Clear();

        string itemsString = PlayerPrefs.GetString(_profilePrefix + KeyInventory, string.Empty);
        // With no saved string the inventory stays empty, without the default first item added
        // below.
        if (itemsString == string.Empty)
        {
            return;
        }

        string[] itemsStrings = itemsString.Split(ItemsSeparator);

        foreach (string itemString in itemsStrings)
        {
            string[] idValue = itemString.Split(IDValueSeparator);

            if (idValue.Length != 2)
            {
                Debug.Log("Inventory.Load: error parsing item: " + itemString);
                continue;
            }

            ItemID itemID = ItemID.None;

            try
            {
                // An unknown name is logged and stored as ItemID.None; a later bad id replaces it.
                itemID = (ItemID)Enum.Parse(typeof(ItemID), idValue[0]);
            }
            catch (Exception)
            {
                Debug.Log("Inventory.Load: error parsing id: " + idValue[0]);
            }

            int itemValue;

            if (!int.TryParse(idValue[1], out itemValue))
            {
                Debug.Log("Inventory.Load: error parsing value: " + idValue[1]);
                continue;
            }
            else
            {
                // Duplicate ids in the string overwrite, so the last count wins.
                _items[itemID] = itemValue;
            }
        }

        // After any non-empty load, the first inventory object exists; an entry already present
        // with count zero is kept.
        if (!_items.ContainsKey(ItemID.InventoryObject1))
        {
            _items.Add(ItemID.InventoryObject1, 1);
        }
    }

    public void Save()
    {
        StringBuilder itemsBuilder = new StringBuilder();

        int itemIndex = 0;

        foreach (KeyValuePair<ItemID, int> item in _items)
        {
            // Example: two entries save as "InventoryObject1=1|InventoryObject2=3"; the separator
            // goes only between entries, in the dictionary's enumeration order.
            itemsBuilder.AppendFormat("{0}{1}{2}",
                item.Key.ToString(),
                IDValueSeparator,
                item.Value.ToString(CultureInfo.InvariantCulture));

            if (itemIndex < (_items.Count - 1))
            {
                itemsBuilder.Append(ItemsSeparator);
            }
            itemIndex++;
        }

        PlayerPrefs.SetString(_profilePrefix + KeyInventory, itemsBuilder.ToString());
    }

    /// <summary>
    /// Replaces everything with one each of the three starting objects and saves at once, unlike
    /// the other mutators.
    /// </summary>
    public void Reset()
    {
        _items.Clear();
        _items.Add(ItemID.InventoryObject1, 1);
        _items.Add(ItemID.InventoryObject2, 1);
        _items.Add(ItemID.InventoryObject3, 1);
        Save();
    }

    public void Add(ItemID itemID)
    {
        if (_items.ContainsKey(itemID))
        {
            _items[itemID]++;
        }
        else
        {
            _items.Add(itemID, 1);
        }
        if (ItemAdded != null)
        {
            ItemAdded();
        }
    }

    public bool Remove(ItemID itemID)
    {
        if (!_items.ContainsKey(itemID))
        {
            return false;
        }

        // Only a count of exactly one drops the key; any other stored count, including zero, is
        // decremented.
        if (_items[itemID] == 1)
        {
            _items.Remove(itemID);
        }
        else
        {
            _items[itemID]--;
        }

        if (ItemRemoved != null)
        {
            ItemRemoved();
        }
        return true;
    }

    public int GetItemCount(ItemID itemID)
    {
        if (!_items.ContainsKey(itemID))
        {
            return 0;
        }
        return _items[itemID];
    }

    public void SetItemCount(ItemID itemID, int count)
    {
        // Stores the count as given, with no callback and no save.
        _items[itemID] = count;
    }
}

public class ItemIDComparer : IComparer<ItemID>, IEqualityComparer<ItemID>
{
    public bool Equals(ItemID x, ItemID y)
    {
        return x == y;
    }

    public int GetHashCode(ItemID obj)
    {
        return (int)obj;
    }

    /// <summary>
    /// Orders by the enum's underlying value, as ItemsIDs uses it.
    /// </summary>
    public int Compare(ItemID x, ItemID y)
    {
        if (x < y)
        {
            return -1;
        }
        else if (x > y)
        {
            return 1;
        }
        return 0;
    }
}
