/*
 * Reply model adding nothing to ResponseBase, so only its errors and success flag are read.
 */
namespace Clients.EvbeNor.Models
{
    public class HeartbeatResponse : ResponseBase
    {
    }
}
