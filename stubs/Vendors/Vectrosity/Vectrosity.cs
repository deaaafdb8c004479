// Stands in for the Vectrosity line library: MapState names only its namespace and calls none of it.
namespace Vectrosity
{
}
