/*
 * Holds the admin form for the popup settings. Each settings value sits beside an
 * _OverrideForStore flag, which records whether that value is stored for the selected store or
 * comes from the all-stores value. Field labels come from localization resource keys.
 */
using System.ComponentModel.DataAnnotations;
using Nop.Web.Framework.Mvc.ModelBinding;

namespace ObneRia.Nop.Plugins.NewsletterPopup.Areas.Admin.Models
{
    public class NewsletterPopupSettingsModel
    {
        public bool IsTrialVersion { get; set; }

        [NopResourceDisplayName("ObneRia.NewsletterPopup.Admin.Settings.Enabled")]
        public bool Enabled { get; set; }

        public bool Enabled_OverrideForStore { get; set; }

        [NopResourceDisplayName("ObneRia.NewsletterPopup.Admin.Settings.PreselectDoNotShowPopupCheckbox")]
        public bool PreselectDoNotShowPopupCheckbox { get; set; }

        public bool PreselectDoNotShowPopupCheckbox_OverrideForStore { get; set; }

        [NopResourceDisplayName("ObneRia.NewsletterPopup.Admin.Settings.NewsletterPopupDelayedShow")]
        public int NewsletterPopupDelayedShow { get; set; }

        public bool NewsletterPopupDelayedShow_OverrideForStore { get; set; }

        [NopResourceDisplayName("ObneRia.NewsletterPopup.Admin.Settings.NewsletterPopupBackgroundImageId")]
        [UIHint("Picture")]
        public int NewsletterPopupBackgroundImageId { get; set; }

        public bool NewsletterPopupBackgroundImageId_OverrideForStore { get; set; }

        [NopResourceDisplayName("ObneRia.NewsletterPopup.Admin.Settings.NewsletterPopupOpenerSelector")]
        public string NewsletterPopupOpenerSelector { get; set; }

        public bool NewsletterPopupOpenerSelector_OverrideForStore { get; set; }

        /// <summary>
        /// 0 for the all-stores scope, otherwise the store id that the GET action set.
        /// </summary>
        public int ActiveStoreScopeConfiguration { get; set; }
    }
}
