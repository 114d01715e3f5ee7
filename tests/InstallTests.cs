/*
 * Checks the install done at host start-up and the admin page links it produces.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using ObneRia.Nop.Plugins.NewsletterPopup.Infrastructure;
using Xunit;

namespace ObneRia.Nop.Plugins.NewsletterPopup.Tests
{
    public class InstallTests : HostTest
    {
        [Fact]
        public void InstallPutsThePluginInTheSharedWidgetListOnce()
        {
            // Program already ran Install once at start-up.
            Assert.Equal(1, this.ActiveCount);

            using (var scope = this.Services.CreateScope())
            {
                // Reinstalling must leave a single entry, so Install is expected to skip names
                // already listed.
                scope.ServiceProvider.GetRequiredService<NewsletterPopupPlugin>().Install();
            }

            Assert.Equal(1, this.ActiveCount);
        }

        [Fact]
        public async Task AdminPageLinksMenuEntryAndConfigurationToTheSettingsPage()
        {
            var html = await this.Client.GetStringAsync("/Admin");

            // The link text is the resource key itself, since LocalizationService returns keys
            // unchanged.
            Assert.Contains("<a href=\"" + SettingsUrl + "\">ObneRia.NewsletterPopup.Admin.Submenus.Settings</a>", html);
            Assert.Contains("<a href=\"" + SettingsUrl + "\">Configure</a>", html);
            (await this.Client.GetAsync(SettingsUrl)).EnsureSuccessStatusCode();
        }
    }
}
