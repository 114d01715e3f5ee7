/*
 * Holds the popup's persisted options. Because the class implements ISettings, the platform saves
 * each property as its own setting, for one store or for all stores.
 */
using Nop.Core.Configuration;

namespace ObneRia.Nop.Plugins.NewsletterPopup.Domain
{
    public class NewsletterPopupSettings : ISettings
    {
        public bool Enabled { get; set; }

        public bool PreselectDoNotShowPopupCheckbox { get; set; }

        public int NewsletterPopupDelayedShow { get; set; }

        public int NewsletterPopupBackgroundImageId { get; set; }

        public string NewsletterPopupOpenerSelector { get; set; }
    }
}
