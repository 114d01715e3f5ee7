/*
 * Registers the object map between the admin form model and the settings class; the MapTo calls in
 * MappingExtensions depend on it.
 */
using ObneRia.Nop.Framework.DependancyRegistrar;
using ObneRia.Nop.Plugins.NewsletterPopup.Areas.Admin.Models;
using ObneRia.Nop.Plugins.NewsletterPopup.Domain;

namespace ObneRia.Nop.Plugins.NewsletterPopup.Infrastructure
{
    public class DependancyRegistrar: BaseDependancyRegistrarnorveRia
    {
        protected override void CreateModelMappings()
        {
            this.CreateMvcModelMap<NewsletterPopupSettingsModel, NewsletterPopupSettings>();
        }
    }
}
