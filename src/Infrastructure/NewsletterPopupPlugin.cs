/*
 * Registers the popup as an admin widget plugin. It gives the base class its menu entry,
 * configuration page and view component name. On install it adds itself to the active widget list,
 * so the popup can render.
 */
using System.Collections.Generic;
using System.Linq;
using Nop.Core.Domain.Cms;
using Nop.Services.Configuration;
using ObneRia.Nop.Framework.Plugin;

namespace ObneRia.Nop.Plugins.NewsletterPopup.Infrastructure
{
    public class NewsletterPopupPlugin : BaseAdminWidgetPluginnorveRia
    {
        private readonly WidgetSettings _widgetSettings;
        private readonly ISettingService _settingService;

        private static readonly List<MenuItemnorveRia> MenuItems = new List<MenuItemnorveRia>
        {
            new MenuItemnorveRia
            {
                SubMenuName = "ObneRia.NewsletterPopup.Admin.Submenus.Settings",
                SubMenuRelativePath = "NewsletterPopupAdmin/Settings"
            }
        };

        private static bool IsTrialVersion
        {
            get
            {
                return false;
            }
        }

        public NewsletterPopupPlugin(WidgetSettings widgetSettings, ISettingService settingService)
            :  base(MenuItems, Constants.Plugin.ResourceName, Constants.Plugin.SystemName, IsTrialVersion, "https://www.widget-shop.example/newsletter-popup")
        {
            this._widgetSettings = widgetSettings;
            this._settingService = settingService;
        }

        public override string GetConfigurationPageUrl()
        {
            return this.StoreLocation + "Admin/NewsletterPopupAdmin/Settings";
        }

        public override string GetWidgetViewComponentName(string widgetZone)
        {
            // Returns the same name for every zone; it must equal the ViewComponent name on
            // NewsletterPopupComponent.
            return "NewsletterPopup";
        }

        protected override void InstallAdditionalSettings()
        {
            // The check stops a reinstall from adding a duplicate entry. The list is saved for
            // store 0, the all-stores value.
            if (!_widgetSettings.ActiveWidgetSystemNames.Contains(Constants.Plugin.SystemName))
            {
                _widgetSettings.ActiveWidgetSystemNames.Add(Constants.Plugin.SystemName);
                this._settingService.SaveSetting(_widgetSettings, 0);
            }
        }
    }
}
