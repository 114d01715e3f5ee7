/*
 * Base class for the integration tests. Each test instance boots the example host in memory
 * through WebApplicationFactory<Program> and exposes an HTTP client, the root service provider and
 * the singleton setting service. Tests can therefore write settings directly and see them in the
 * next request. Dispose shuts the host down.
 */
using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core.Domain.Cms;
using Nop.Services.Configuration;

namespace ObneRia.Nop.Plugins.NewsletterPopup.Tests
{
    /// <summary>
    /// Starts the example host afresh for each test, so that no test sees another's settings.
    /// </summary>
    public abstract class HostTest : IDisposable
    {
        protected const string SystemName = "ObneRia.Nop.Plugins.NewsletterPopup";
        protected const string SettingsUrl = "/Admin/NewsletterPopupAdmin/Settings";

        private readonly WebApplicationFactory<Program> _factory = new WebApplicationFactory<Program>();

        protected HostTest()
        {
            // Creating the client starts the host, so Program's start-up (configured settings,
            // plug-in install) has run before any test body.
            this.Client = this._factory.CreateClient();
        }

        protected HttpClient Client { get; }

        protected IServiceProvider Services => this._factory.Services;

        protected ISettingService Settings => this.Services.GetRequiredService<ISettingService>();

        /// <summary>
        /// Counts exact matches of SystemName in the shared widget list. A duplicate entry would
        /// give 2.
        /// </summary>
        protected int ActiveCount => this.Settings.LoadSetting<WidgetSettings>(0).ActiveWidgetSystemNames.FindAll(n => n == SystemName).Count;

        protected void Deactivate()
        {
            // The empty string loads back as an empty list, because FromText drops empty entries.
            this.Settings.SetSetting("widgetsettings.activewidgetsystemnames", string.Empty, 0);
        }

        protected Task<HttpResponseMessage> Post(string url, string form)
        {
            return this.Client.PostAsync(url, new StringContent(form, null, "application/x-www-form-urlencoded"));
        }

        protected static bool IsChecked(string html, string name)
        {
            // Matches only tags where checked="checked" comes first and name follows in the same
            // tag.
            return Regex.IsMatch(html, "<input checked=\"checked\"[^>]* name=\"" + name + "\"");
        }

        protected static string ValueOf(string html, string name)
        {
            // Takes the value attribute following the name in the same tag. With no match, the
            // result is "".
            return Regex.Match(html, " name=\"" + name + "\"[^>]* value=\"([^\"]*)\"").Groups[1].Value;
        }

        public void Dispose()
        {
            this.Client.Dispose();
            this._factory.Dispose();
        }
    }
}
