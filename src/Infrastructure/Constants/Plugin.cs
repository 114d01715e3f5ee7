/*
 * Holds the plugin's fixed identifiers. SystemName is the value looked up in and added to the
 * active widget list, and the controllers, component, plugin and routes all rely on it.
 */
namespace ObneRia.Nop.Plugins.NewsletterPopup.Infrastructure.Constants
{
    public static class Plugin
    {
        public const string Name = "Nop Newsletter Popup";
        public const string ResourceName = "ObneRia.Plugins.NewsletterPopup.Admin.Menu.MenuName";
        public const string FolderName = "ObneRia.Nop.Plugins.NewsletterPopup";
        public const string SystemName = "ObneRia.Nop.Plugins.NewsletterPopup";
        public const string ControllerName = "ObneRia.Nop.Plugins.NewsletterPopup.Controllers.Admin";
        public const string UrlInStore = "https://www.widget-shop.example/newsletter-popup";
    }
}
