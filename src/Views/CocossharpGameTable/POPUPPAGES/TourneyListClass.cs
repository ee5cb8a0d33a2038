/*
 * Pairs a header string with a value string, both settable with no checks.
 */
namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public class TourneyListClass
    {
        public string HeaderName { get; set; }

        public string Value { get; set; }
    }
}
