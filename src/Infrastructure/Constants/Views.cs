/*
 * View names passed to View() by the admin controller and the widget component.
 */
namespace ObneRia.Nop.Plugins.NewsletterPopup.Infrastructure.Constants
{
    public static class Views
    {
        public const string Settings = "Settings";
        public const string NewsletterPopup = "NewsletterPopup";
    }
}
