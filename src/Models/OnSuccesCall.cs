/*
 * Holds one message string, the only member of this type.
 */
namespace BraroDex.Models
{
    public class OnSuccesCall
    {
        public string Message { get; set; }
    }
}
