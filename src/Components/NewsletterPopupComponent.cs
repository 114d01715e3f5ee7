/*
 * Renders the storefront newsletter popup widget. When the popup is enabled, it gathers the popup
 * settings, the background image URL, the plugin theme and the store's GDPR flag into one view
 * model for the popup view. Otherwise it renders empty content.
 */
using Microsoft.AspNetCore.Mvc;
using Nop.Core;
using Nop.Core.Domain.Cms;
using Nop.Core.Domain.Customers;
using Nop.Core.Domain.Media;
using Nop.Services.Configuration;
using Nop.Services.Media;
using ObneRia.Nop.Framework.Theme;
using ObneRia.Nop.Plugins.NewsletterPopup.Areas.Admin.Extensions;
using ObneRia.Nop.Plugins.NewsletterPopup.Domain;
using ObneRia.Nop.Plugins.NewsletterPopup.Models;

namespace ObneRia.Nop.Plugins.NewsletterPopup.Components
{
    [ViewComponent(Name = "NewsletterPopup")]
    public class NewsletterPopupComponent : ViewComponent
    {
        private readonly NewsletterPopupSettings _newsletterSettings;
        private readonly WidgetSettings _widgetSettings;
        private readonly CustomerSettings _customerSettings;
        private readonly IPictureService _pictureService;
        private readonly ISettingService _settingService;
        private readonly IStoreContext _storeContext;

        public NewsletterPopupComponent(
            WidgetSettings widgetSettings, 
            NewsletterPopupSettings newsletterSettings, 
            CustomerSettings customerSettings, 
            IPictureService pictureService, 
            ISettingService settingService,
            IStoreContext storeContext)
        {
            this._newsletterSettings = newsletterSettings;
            this._customerSettings = customerSettings;
            this._pictureService = pictureService;
            this._widgetSettings = widgetSettings;
            this._settingService = settingService;
            this._storeContext = storeContext;
        }

        public IViewComponentResult Invoke(string widgetZone)
        {
            // Both checks must pass: the stored Enabled flag and membership in the active widget
            // list. The admin page and the install step maintain these two separately.
            if (!this._newsletterSettings.Enabled || 
                 !this._widgetSettings.ActiveWidgetSystemNames.Contains(Infrastructure.Constants.Plugin.SystemName))
            {
                return Content(string.Empty);
            }

            // Asks for the original size (0) and no default placeholder, so an unset image id does
            // not produce the platform's fallback picture.
            var backgroundImageUrl = this._pictureService.GetPictureUrl(this._newsletterSettings.NewsletterPopupBackgroundImageId, 0, false, null, PictureType.Entity);
            var storeId = this._storeContext.CurrentStore.Id;
            // Reads the GDPR flag by key for the current store, with false as the default. The
            // final true argument falls back to the all-stores value when the store has no value
            // of its own.
            var gdprEnabled = this._settingService.GetSettingByKey<bool>("gdprsettings.gdprenabled", false, storeId, true); 

            var model = new NewsletterBoxPopupModel
            {
                AllowToUnsubscribe = this._customerSettings.NewsletterBlockAllowToUnsubscribe,
                Settings = this._newsletterSettings.ToModel(),
                BackgroundImageUrl = backgroundImageUrl,
                Theme = ThemeHelper.GetPluginTheme(Infrastructure.Constants.Plugin.SystemName),
                ShouldShowGdprConfirmation = gdprEnabled
            };
            
            return View(Infrastructure.Constants.Views.NewsletterPopup, model);
        }
    }
}
