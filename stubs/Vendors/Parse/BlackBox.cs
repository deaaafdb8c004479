// Stands in for the Parse SDK's Parse.Unity.BlackBox: MapState names only its namespace and calls none of it.
namespace Parse.Unity.BlackBox
{
}
