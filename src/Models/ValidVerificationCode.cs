/*
 * Holds four strings: MainActive, ExpActive, UseActive and ValidActive. Nothing here parses them.
 */
namespace BraroDex.Models
{
    public class ValidVerificationCode
    {
        public string MainActive { get; set; }
        public string ExpActive { get; set; }
        public string UseActive { get; set; }
        public string ValidActive { get; set; }
    }
}
