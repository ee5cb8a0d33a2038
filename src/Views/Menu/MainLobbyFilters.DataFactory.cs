/*
 * Supplies the sample items for the main lobby filters and the item type whose ImageCheckBox turns
 * its IsDone flag into an image name. GetItems builds new ItemObj instances on each call, so flags
 * changed on one returned list do not carry over to the next call.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainLobbyFilters : ContentView
    {
        internal class DataFactory
        {
            public List<ItemObj> GetItems()
            {
                // Ids run 1 to 12 in order and every IsDone starts false, so each item's
                // ImageCheckBox gives "Uncheck" until a caller sets it.
                List<ItemObj> items = new List<ItemObj>
                {
                    new ItemObj {Id = 1, Name = "Isabelle ", IsDone = false},
                    new ItemObj {Id = 2, Name = "Ernesto", IsDone = false},
                    new ItemObj {Id = 3, Name = "Imani", IsDone = false},
                    new ItemObj {Id = 4, Name = "Sariah", IsDone =false },
                    new ItemObj {Id = 5, Name = "Colten", IsDone = false },
                    new ItemObj {Id = 6, Name = "Marissa ", IsDone = false },
                    new ItemObj {Id = 7, Name = "Byron", IsDone = false },
                    new ItemObj {Id = 8, Name = "Milagros", IsDone = false },
                    new ItemObj {Id = 9, Name = "Tiara", IsDone = false },
                    new ItemObj {Id = 10, Name = "Josephine", IsDone = false},
                    new ItemObj {Id = 11, Name = "Giada", IsDone = false},
                    new ItemObj {Id = 12, Name = "Taniyah", IsDone = false},
                };
                return items;
            }
        }

        public class ItemObj
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public bool IsDone { get; set; }

            /// <summary>
            /// Computed on each read and raises no change notification, so a bound view shows the
            /// new image only when the binding reads it again.
            /// </summary>
            public string ImageCheckBox
            {
                get
                {
                    if (this.IsDone)
                        return "Check";
                    else
                        return "Uncheck";
                }
            }
        }
    }
}
