/*
 * Backs the admin settings page of the popup for the current store scope. The GET action loads the
 * stored settings for that scope, maps them to the form model and marks which fields carry a
 * store-level override. The POST action writes the posted values back through the same store-scope
 * helper, then redirects to the GET. Both actions also check the platform's list of active
 * widgets, because the popup shows only when its own Enabled flag and that list agree.
 */
using Microsoft.AspNetCore.Mvc;
using Nop.Core.Domain.Cms;
using Nop.Services.Configuration;
using Nop.Services.Localization;
using ObneRia.Nop.Framework.Areas.Admin.ControllerAttributes;
using ObneRia.Nop.Framework.Areas.Admin.Controllers;
using ObneRia.Nop.Framework.Areas.Admin.Helpers;
using ObneRia.Nop.Plugins.NewsletterPopup.Areas.Admin.Extensions;
using ObneRia.Nop.Plugins.NewsletterPopup.Areas.Admin.Models;
using ObneRia.Nop.Plugins.NewsletterPopup.Domain;

namespace ObneRia.Nop.Plugins.NewsletterPopup.Areas.Admin.Controllers
{
    [ManagePluginsAdminAuthorize("ObneRia.Nop.Plugins.NewsletterPopup", false)]
    public class NewsletterPopupAdminController : BasenorveRiaAdminController
    {
        private readonly ILocalizationService _localizationService;
        private readonly WidgetSettings _widgetSettings;
        private readonly ISettingService _settingService;
        /// <summary>
        /// Not readonly, because the POST action reassigns it.
        /// </summary>
        private NewsletterPopupSettings _newsletterSettings;

        public NewsletterPopupAdminController(ILocalizationService localizationService, ISettingService settingService, 
            WidgetSettings widgetSettings, NewsletterPopupSettings newsletterSettings)
        {
            this._settingService = settingService;
            this._localizationService = localizationService;
            this._widgetSettings = widgetSettings;
            this._newsletterSettings = newsletterSettings;
        }

        public ActionResult Settings()
        {
            // 0 is the all-stores scope and a positive value is one store's id; that choice
            // decides below whether override flags are filled in.
            var activeStoreScopeConfiguration = this.StoreContext.ActiveStoreScopeConfiguration;
            var storedSettings = this._settingService.LoadSetting<NewsletterPopupSettings>(activeStoreScopeConfiguration);
            
            var model = storedSettings.ToModel();
            // The checkbox shows checked only if the stored flag is true and the plugin is in the
            // active widget list. For example, stored Enabled true with the plugin removed from
            // that list renders unchecked.
            model.Enabled = model.Enabled && this._widgetSettings.ActiveWidgetSystemNames.Contains(
                                Infrastructure.Constants.Plugin.SystemName);

            model.ActiveStoreScopeConfiguration = activeStoreScopeConfiguration;
            if (activeStoreScopeConfiguration > 0)
            {
                // Override flags only mean something for a single store, so in the all-stores
                // scope they keep their default false.
                var storeDependingSettingHelper = new StoreScopeSettingsHelper<NewsletterPopupSettings>(storedSettings, activeStoreScopeConfiguration, this._settingService);

                model.Enabled_OverrideForStore = storeDependingSettingHelper.SettingExists(x => x.Enabled);
                model.PreselectDoNotShowPopupCheckbox_OverrideForStore = storeDependingSettingHelper.SettingExists(x => x.PreselectDoNotShowPopupCheckbox);
                model.NewsletterPopupDelayedShow_OverrideForStore = storeDependingSettingHelper.SettingExists(x => x.NewsletterPopupDelayedShow);
                model.NewsletterPopupBackgroundImageId_OverrideForStore = storeDependingSettingHelper.SettingExists(x => x.NewsletterPopupBackgroundImageId);
                model.NewsletterPopupOpenerSelector_OverrideForStore = storeDependingSettingHelper.SettingExists(x => x.NewsletterPopupOpenerSelector);
            }

            model.IsTrialVersion = false;

            return View(Infrastructure.Constants.Views.Settings, model);
        }

        [HttpPost]
        public ActionResult Settings(NewsletterPopupSettingsModel model)
        {
            // An invalid post saves nothing and reloads the stored values through the GET action,
            // so the posted input is discarded.
            if (!ModelState.IsValid)
            {
                return RedirectToAction("Settings");
            }

            // Enabling adds the plugin to the active widget list and saves that list for store 0.
            // Disabling leaves the list as it is, so the stored Enabled flag alone then hides the
            // popup.
            if (model.Enabled &&
                !this._widgetSettings.ActiveWidgetSystemNames.Contains(Infrastructure.Constants.Plugin.SystemName))
            {
                this._widgetSettings.ActiveWidgetSystemNames.Add(Infrastructure.Constants.Plugin.SystemName);
                this._settingService.SaveSetting(this._widgetSettings, 0);
            }

            this._newsletterSettings = model.ToEntity(this._newsletterSettings);

            var activeStoreScopeConfiguration = this.StoreContext.ActiveStoreScopeConfiguration;

            // The helper persists values from this fresh object, which is built from the posted
            // values, one property at a time.
            var modelSettings = model.ToEntity();

            var storeDependingSettingHelper = new StoreScopeSettingsHelper<NewsletterPopupSettings>(modelSettings, activeStoreScopeConfiguration, this._settingService);
            // Each call pairs a property with its override flag. These five calls must stay in
            // step with the settings properties and with the SettingExists checks in the GET
            // action.
            storeDependingSettingHelper.SaveStoreSetting(model.Enabled_OverrideForStore, x => x.Enabled);
            storeDependingSettingHelper.SaveStoreSetting(model.PreselectDoNotShowPopupCheckbox_OverrideForStore, x => x.PreselectDoNotShowPopupCheckbox);
            storeDependingSettingHelper.SaveStoreSetting(model.NewsletterPopupDelayedShow_OverrideForStore, x => x.NewsletterPopupDelayedShow);
            storeDependingSettingHelper.SaveStoreSetting(model.NewsletterPopupBackgroundImageId_OverrideForStore, x => x.NewsletterPopupBackgroundImageId);
            storeDependingSettingHelper.SaveStoreSetting(model.NewsletterPopupOpenerSelector_OverrideForStore, x => x.NewsletterPopupOpenerSelector);
            
            // Clears cached settings so the LoadSetting call after the redirect sees the values
            // just written.
            this._settingService.ClearCache();

            this.SuccessNotification(_localizationService.GetResource("Admin.Configuration.Updated"));

            // Post-redirect-get: the page is rebuilt from storage, not from the posted model.
            return this.RedirectToAction("Settings");            
        }
    }
}
