/*
 * Extends the platform's newsletter box model with the popup settings, background image URL, theme
 * and GDPR flag.
 */
using Nop.Web.Models.Newsletter;
using ObneRia.Nop.Plugins.NewsletterPopup.Areas.Admin.Models;

namespace ObneRia.Nop.Plugins.NewsletterPopup.Models
{
    public class NewsletterBoxPopupModel : NewsletterBoxModel
    {
        public NewsletterBoxPopupModel()
        {
            // Keeps Settings non-null when a model is built without setting it.
            this.Settings = new NewsletterPopupSettingsModel();
        }

        public NewsletterPopupSettingsModel Settings { get; set; }

        public string BackgroundImageUrl { get; set; }

        public string Theme { get; set; }

        public bool ShouldShowGdprConfirmation { get; set; }
    }
}
