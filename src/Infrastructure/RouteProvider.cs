/*
 * Adds a named route for the consent-logging action, prefixed with the language pattern, after
 * registering the base class's own routes.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using ObneRia.Nop.Framework.Routing;

namespace ObneRia.Nop.Plugins.NewsletterPopup.Infrastructure
{
    internal class RouteProvider: BaseRouteProvider
    {
        public RouteProvider() : base(true)
        {
        }

        protected override string PluginSystemName => Constants.Plugin.SystemName;
        
        protected override void RegisterRoutesAccessibleByName(IEndpointRouteBuilder routes)
        {
            base.RegisterRoutesAccessibleByName(routes);

            var languagePattern = this.GetRouteLanguagePattern(routes);

            // By MVC naming convention, the controller value NewsletterPopup resolves to
            // NewsletterPopupController.
            routes.MapControllerRoute("LogNewsletterGdprConsent", languagePattern + "NewsletterPopup/LogNewsletterGdprConsent", new
            {
                controller = "NewsletterPopup",
                action = "LogNewsletterGdprConsent",
            });
        }
    }
}
