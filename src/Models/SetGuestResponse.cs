/*
 * Reply model with no members of its own beyond ResponseBase's errors and success flag.
 */
namespace Clients.EvbeNor.Models
{
    public class SetGuestResponse : ResponseBase
    {
    }
}
