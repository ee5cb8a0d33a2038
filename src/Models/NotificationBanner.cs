/*
 * NotificationBanner wraps a list of NotificationDetails. Each entry carries an integer ID, a
 * title, message text and a page link. The list is null until assigned.
 */
using System.Collections.Generic;

namespace BraroDex.Models
{
    public class NotificationBanner
    {
        public List<NotificationDetails> NotificationList { get; set; }
    }

    public class NotificationDetails
    {
        public int NotificationID { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string PageLink { get; set; }
    }
}
