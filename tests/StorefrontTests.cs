/*
 * Tests the storefront popup and the newsletter consent endpoint. Enable saves a full
 * NewsletterPopupSettings in the shared scope, then the tests check fragments of the rendered page
 * or the entries kept by the singleton GdprService.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core.Domain.Gdpr;
using Nop.Services.Gdpr;
using ObneRia.Nop.Plugins.NewsletterPopup.Domain;
using Xunit;

namespace ObneRia.Nop.Plugins.NewsletterPopup.Tests
{
    public class StorefrontTests : HostTest
    {
        private const string ConsentUrl = "/NewsletterPopup/LogNewsletterGdprConsent";

        /// <summary>
        /// The concrete singleton, which is also the instance behind IGdprService, so its Logs hold
        /// what the endpoint inserted.
        /// </summary>
        private GdprService Gdpr => this.Services.GetRequiredService<GdprService>();

        private void Enable(bool enabled)
        {
            this.Settings.SaveSetting(new NewsletterPopupSettings
            {
                Enabled = enabled,
                PreselectDoNotShowPopupCheckbox = true,
                NewsletterPopupDelayedShow = 4,
                NewsletterPopupBackgroundImageId = 7,
                NewsletterPopupOpenerSelector = ".newsletter-link"
            }, 0);
        }

        [Fact]
        public async Task PopupShowsTheStoredSettings()
        {
            this.Enable(true);

            var html = await this.Client.GetStringAsync("/");

            // The 4 stored as the delay appears as seconds multiplied into milliseconds.
            Assert.Contains("setTimeout(show, 4 * 1000)", html);
            Assert.Contains("var opener = \".newsletter-link\";", html);
            Assert.Contains("id=\"newsletter-popup-hide\" checked=\"checked\"", html);
            // Picture 7 at size 0 with store location "/" gives "/" + "images/thumbs/" + "7" + "_"
            // + "0" + ".jpeg".
            Assert.Contains("/images/thumbs/7_0.jpeg", html);
            // GdprEnabled defaults to false, so no consent box is expected.
            Assert.DoesNotContain("newsletter-popup-gdpr", html);
        }

        [Fact]
        public async Task PopupIsHiddenByEitherSwitch()
        {
            this.Enable(false);
            Assert.DoesNotContain("newsletter-popup", await this.Client.GetStringAsync("/"));

            this.Enable(true);
            // Enabled stays true here; an empty widget list alone must hide the popup.
            this.Deactivate();
            Assert.DoesNotContain("newsletter-popup", await this.Client.GetStringAsync("/"));
        }

        [Fact]
        public async Task GdprBoxFollowsTheStoresOwnValueElseTheSharedOne()
        {
            this.Enable(true);
            // True is shared, and store 2 has its own false. A request without storeId uses store
            // 1, which has no own value, so it reads the shared true.
            this.Settings.SetSetting("gdprsettings.gdprenabled", true, 0);
            this.Settings.SetSetting("gdprsettings.gdprenabled", false, 2);

            Assert.Contains("newsletter-popup-gdpr", await this.Client.GetStringAsync("/"));
            Assert.DoesNotContain("newsletter-popup-gdpr", await this.Client.GetStringAsync("/?storeId=2"));
        }

        [Fact]
        public async Task ConsentIsLoggedForTheCustomer()
        {
            this.Settings.SaveSetting(new GdprSettings { GdprEnabled = true, LogNewsletterConsent = true }, 0);

            // %40 is the form encoding of @, decoded before logging.
            var response = await this.Post(ConsentUrl, "email=reader%40example.com");

            response.EnsureSuccessStatusCode();
            Assert.Empty(await response.Content.ReadAsStringAsync());
            var log = Assert.Single(this.Gdpr.Logs);
            // Customer 1 is WorkContext's single customer. The consent id is 0, and the details
            // carry the resource key.
            Assert.Equal((1, 0, "reader@example.com", GdprRequestType.ConsentAgree, "Gdpr.Consent.Newsletter"), (log.CustomerId, log.ConsentId, log.CustomerInfo, log.RequestType, log.RequestDetails));
            Assert.InRange(log.CreatedOnUtc, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
            // The admin page is expected to list the logged email.
            Assert.Contains("reader@example.com", await this.Client.GetStringAsync("/Admin"));
        }

        /// <summary>
        /// Each case turns exactly one of the two switches off.
        /// </summary>
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public async Task ConsentIsNotLoggedUnlessBothSwitchesAreOn(bool gdprEnabled, bool logNewsletterConsent)
        {
            this.Settings.SaveSetting(new GdprSettings { GdprEnabled = gdprEnabled, LogNewsletterConsent = logNewsletterConsent }, 0);

            (await this.Post(ConsentUrl, "email=reader%40example.com")).EnsureSuccessStatusCode();

            Assert.Empty(this.Gdpr.Logs);
        }
    }
}
