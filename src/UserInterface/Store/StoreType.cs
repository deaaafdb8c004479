/*
 * The store a store popup opens on; Gold purchases show the store success popup.
 */
namespace UserInterface.Store
{
	public enum StoreType
	{
		Gold,
		Booster,
		Hint,
		Totem
	}
}
