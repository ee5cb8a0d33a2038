/*
 * Wraps a list of banner advertisements, each with an ID, title, image URL and page link; the list
 * is null until assigned.
 */
using System.Collections.Generic;

namespace BraroDex.Models
{
    public class AdvertiseBanner
    {
        public List<Advertisement> BannerList { get; set; }
    }

    public class Advertisement
    {
        public int BannerID { get; set; }
        public string Title { get; set; }
        public string ImageURL { get; set; }
        public string PageLink { get; set; }
    }
}
