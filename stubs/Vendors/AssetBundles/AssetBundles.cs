// Stands in for the AssetBundles manager: FirstLoadState names only its namespace and calls none of it.
namespace AssetBundles
{
}
