/*
 * Model with no members; an instance carries no data beyond its type.
 */
namespace Clients.EvbeNor.Models
{
    public class DeleteOrderData
    {
    }
}
