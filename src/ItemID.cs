/// <summary>
/// None (0), then three inventory object identifiers numbered 1 to 3.
/// </summary>
public enum ItemID
{
	None,
	InventoryObject1,
	InventoryObject2,
	InventoryObject3
}
