/*
 * Tests the admin settings page through the example host. Before each test, shared values are
 * saved in store 0. Each test then either reads the page's HTML with HostTest's regex helpers, or
 * posts a form and checks the stored values through the setting service. Together they cover the
 * shared and store scopes, the override boxes, widget activation and rejected input.
 */
using System.Threading.Tasks;
using ObneRia.Nop.Plugins.NewsletterPopup.Domain;
using Xunit;

namespace ObneRia.Nop.Plugins.NewsletterPopup.Tests
{
    public class AdminSettingsTests : HostTest
    {
        /// <summary>
        /// A complete valid post. Only the delay carries "=9", so InvalidInputSavesNothing can make
        /// just that field unparsable with one Replace.
        /// </summary>
        private const string Form = "Enabled=true&PreselectDoNotShowPopupCheckbox=true&NewsletterPopupDelayedShow=9&NewsletterPopupBackgroundImageId=7&NewsletterPopupOpenerSelector=.new";

        public AdminSettingsTests()
        {
            // Runs on a fresh host before every test. Properties not set here keep their defaults
            // (false, 0), so PreselectDoNotShowPopupCheckbox is expected unchecked.
            this.Settings.SaveSetting(new NewsletterPopupSettings { Enabled = true, NewsletterPopupDelayedShow = 5, NewsletterPopupOpenerSelector = ".shared" }, 0);
        }

        [Fact]
        public async Task SettingsPageShowsTheSharedValues()
        {
            var html = await this.Client.GetStringAsync(SettingsUrl);

            Assert.True(IsChecked(html, "Enabled"));
            Assert.False(IsChecked(html, "PreselectDoNotShowPopupCheckbox"));
            Assert.Equal("5", ValueOf(html, "NewsletterPopupDelayedShow"));
            Assert.Equal(".shared", ValueOf(html, "NewsletterPopupOpenerSelector"));
        }

        [Fact]
        public async Task OverrideBoxesShowOnlyForAStoreAndAreCheckedWhereItHasItsOwnValue()
        {
            // Saves the default delay 0 as store 1's own value. On storeId=1 the page is then
            // expected to show 0 with its override box checked, while the selector falls back to
            // ".shared" with its box unchecked.
            this.Settings.SaveSetting(new NewsletterPopupSettings(), x => x.NewsletterPopupDelayedShow, 1);

            // Without storeId the admin scope is 0, the shared scope, where no override boxes are
            // expected.
            Assert.DoesNotContain("_OverrideForStore", await this.Client.GetStringAsync(SettingsUrl));
            var html = await this.Client.GetStringAsync(SettingsUrl + "?storeId=1");
            Assert.Equal("0", ValueOf(html, "NewsletterPopupDelayedShow"));
            Assert.Equal(".shared", ValueOf(html, "NewsletterPopupOpenerSelector"));
            Assert.True(IsChecked(html, "NewsletterPopupDelayedShow_OverrideForStore"));
            Assert.False(IsChecked(html, "NewsletterPopupOpenerSelector_OverrideForStore"));
        }

        [Fact]
        public async Task EnabledIsShownOffWhileTheWidgetIsInactive()
        {
            // Stored Enabled stays true, so only the empty widget list can turn the box off.
            this.Deactivate();

            Assert.False(IsChecked(await this.Client.GetStringAsync(SettingsUrl), "Enabled"));
        }

        [Fact]
        public async Task SavingInTheSharedScopeStoresEveryValueAndActivatesTheWidgetOnce()
        {
            this.Deactivate();

            var response = await this.Post(SettingsUrl, Form);

            // HttpClient follows the redirect, so the final URI shows where the post landed.
            // "Admin.Configuration.Updated" appears as the key itself because LocalizationService
            // returns keys unchanged.
            Assert.EndsWith(SettingsUrl, response.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains("Admin.Configuration.Updated", await response.Content.ReadAsStringAsync());
            var saved = this.Settings.LoadSetting<NewsletterPopupSettings>(0);
            Assert.True(saved.Enabled && saved.PreselectDoNotShowPopupCheckbox);
            Assert.Equal((9, 7, ".new"), (saved.NewsletterPopupDelayedShow, saved.NewsletterPopupBackgroundImageId, saved.NewsletterPopupOpenerSelector));
            // Saving with Enabled on re-adds the deactivated plug-in exactly once, not twice.
            Assert.Equal(1, this.ActiveCount);
        }

        [Fact]
        public async Task StoreSaveKeepsOverriddenValuesForTheStoreAndClearsTheOthers()
        {
            // Store 1 first gets its own selector ".own". The post sends an override only for the
            // delay, so the delay is expected as 9 for store 1 and 5 when shared, and ".own" is
            // expected deleted so store 1 reads ".shared" again.
            this.Settings.SaveSetting(new NewsletterPopupSettings { NewsletterPopupOpenerSelector = ".own" }, x => x.NewsletterPopupOpenerSelector, 1);

            await this.Post(SettingsUrl + "?storeId=1", Form + "&NewsletterPopupDelayedShow_OverrideForStore=true");

            Assert.Equal(9, this.Settings.LoadSetting<NewsletterPopupSettings>(1).NewsletterPopupDelayedShow);
            Assert.Equal(5, this.Settings.LoadSetting<NewsletterPopupSettings>(0).NewsletterPopupDelayedShow);
            Assert.Equal(".shared", this.Settings.LoadSetting<NewsletterPopupSettings>(1).NewsletterPopupOpenerSelector);
        }

        [Fact]
        public async Task InvalidInputSavesNothing()
        {
            // "soon" cannot bind to the integer delay, so the page is expected back without the
            // success text and with the shared values untouched.
            var response = await this.Post(SettingsUrl, Form.Replace("=9", "=soon"));

            Assert.EndsWith(SettingsUrl, response.RequestMessage.RequestUri.AbsolutePath);
            Assert.DoesNotContain("Admin.Configuration.Updated", await response.Content.ReadAsStringAsync());
            Assert.Equal(".shared", this.Settings.LoadSetting<NewsletterPopupSettings>(0).NewsletterPopupOpenerSelector);
        }
    }
}
