/*
 * Reply model adding nothing to ResponseBase's errors and success flag.
 */
namespace Clients.EvbeNor.Models
{
    public class SetBonusLimitResponse : ResponseBase
    {
    }
}
