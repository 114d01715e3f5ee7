/*
 * Converts between the stored popup settings and the admin form model with the registered object
 * mapper. ToModel and the first ToEntity create new objects. The second ToEntity copies the
 * model's values onto an existing settings instance.
 */
using ObneRia.Nop.Framework.AutoMapper;
using ObneRia.Nop.Plugins.NewsletterPopup.Areas.Admin.Models;
using ObneRia.Nop.Plugins.NewsletterPopup.Domain;

namespace ObneRia.Nop.Plugins.NewsletterPopup.Areas.Admin.Extensions
{
    public static class MappingExtensions
    {
        public static NewsletterPopupSettingsModel ToModel(this NewsletterPopupSettings entity)
        {
            return entity.MapTo<NewsletterPopupSettings, NewsletterPopupSettingsModel>();
        }
        
        public static NewsletterPopupSettings ToEntity(this NewsletterPopupSettingsModel model)
        {
            return model.MapTo<NewsletterPopupSettingsModel, NewsletterPopupSettings>();
        }
        
        public static NewsletterPopupSettings ToEntity(this NewsletterPopupSettingsModel model, NewsletterPopupSettings destination)
        {
            return model.MapTo(destination);
        }        
    }
}
