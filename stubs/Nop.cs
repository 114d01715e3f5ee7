// Stands in for the shop platform, the host that loads the plug-in: only the members that the
// plug-in calls, kept in memory in one process. It is not the platform.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Http;
using Nop.Core.Configuration;
using Nop.Core.Domain.Customers;
using Nop.Core.Domain.Gdpr;
using Nop.Core.Domain.Media;
using Nop.Core.Domain.Stores;

namespace Nop.Core.Configuration
{
    /// <summary>
    /// Marks a class whose properties the setting service stores.
    /// </summary>
    public interface ISettings
    {
    }
}

namespace Nop.Core.Domain.Cms
{
    public class WidgetSettings : ISettings
    {
        public List<string> ActiveWidgetSystemNames { get; set; } = new List<string>();
    }
}

namespace Nop.Core.Domain.Customers
{
    public class Customer
    {
        public int Id { get; set; }
    }

    public class CustomerSettings : ISettings
    {
        public bool NewsletterBlockAllowToUnsubscribe { get; set; }
    }
}

namespace Nop.Core.Domain.Gdpr
{
    public class GdprSettings : ISettings
    {
        public bool GdprEnabled { get; set; }

        public bool LogNewsletterConsent { get; set; }
    }

    public enum GdprRequestType
    {
        ConsentAgree
    }

    public class GdprLog
    {
        public int CustomerId { get; set; }

        public int ConsentId { get; set; }

        public string CustomerInfo { get; set; }

        public GdprRequestType RequestType { get; set; }

        public string RequestDetails { get; set; }

        public DateTime CreatedOnUtc { get; set; }
    }
}

namespace Nop.Core.Domain.Media
{
    public enum PictureType
    {
        Entity
    }
}

namespace Nop.Core.Domain.Stores
{
    public class Store
    {
        public int Id { get; set; }
    }
}

namespace Nop.Core
{
    public interface IStoreContext
    {
        Store CurrentStore { get; }

        /// <summary>
        /// The store whose settings the admin edits; 0 is the shared all-stores scope.
        /// </summary>
        int ActiveStoreScopeConfiguration { get; }
    }

    /// <summary>
    /// Both stores come from the request's storeId query value; without it the current store is 1
    /// and the admin scope is 0.
    /// </summary>
    public class StoreContext : IStoreContext
    {
        private readonly IHttpContextAccessor _httpContextAccessor;

        public StoreContext(IHttpContextAccessor httpContextAccessor)
        {
            this._httpContextAccessor = httpContextAccessor;
        }

        public Store CurrentStore => new Store { Id = this.RequestedStoreId() ?? 1 };

        public int ActiveStoreScopeConfiguration => this.RequestedStoreId() ?? 0;

        private int? RequestedStoreId()
        {
            var query = this._httpContextAccessor.HttpContext?.Request.Query["storeId"];
            return int.TryParse(query, out var storeId) ? storeId : null;
        }
    }

    public interface IWorkContext
    {
        Customer CurrentCustomer { get; }
    }

    /// <summary>
    /// One customer serves every request.
    /// </summary>
    public class WorkContext : IWorkContext
    {
        public Customer CurrentCustomer { get; } = new Customer { Id = 1 };
    }
}

namespace Nop.Web.Models.Newsletter
{
    public class NewsletterBoxModel
    {
        public string NewsletterEmail { get; set; }

        public bool AllowToUnsubscribe { get; set; }
    }
}

namespace Nop.Web.Framework.Mvc.ModelBinding
{
    /// <summary>
    /// Shows the resource key as the display name; the stand-in holds no resources.
    /// </summary>
    public class NopResourceDisplayNameAttribute : DisplayNameAttribute
    {
        public NopResourceDisplayNameAttribute(string resourceKey)
            : base(resourceKey)
        {
        }
    }
}

namespace Nop.Web.Framework.Menu
{
    /// <summary>
    /// A node of the admin menu.
    /// </summary>
    public class SiteMapNode
    {
        public string Title { get; set; }

        public string Url { get; set; }

        public List<SiteMapNode> ChildNodes { get; } = new List<SiteMapNode>();
    }
}

namespace Nop.Services.Configuration
{
    public interface ISettingService
    {
        T LoadSetting<T>(int storeId = 0) where T : ISettings, new();

        void SaveSetting<T>(T settings, int storeId = 0) where T : ISettings, new();

        void SaveSetting<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, int storeId = 0) where T : ISettings, new();

        bool SettingExists<T, TPropType>(Expression<Func<T, TPropType>> keySelector, int storeId = 0) where T : ISettings, new();

        void DeleteSetting<T, TPropType>(Expression<Func<T, TPropType>> keySelector, int storeId = 0) where T : ISettings, new();

        void SetSetting<T>(string key, T value, int storeId = 0);

        T GetSettingByKey<T>(string key, T defaultValue = default, int storeId = 0, bool loadSharedValueIfNotFound = false);

        void ClearCache();
    }

    /// <summary>
    /// Keeps each value as text per key and store id (0 = shared); keys are "typename.propertyname"
    /// in lower case, and a list of strings is stored comma-joined.
    /// </summary>
    public class SettingService : ISettingService
    {
        private readonly ConcurrentDictionary<(string Key, int StoreId), string> _values = new ConcurrentDictionary<(string Key, int StoreId), string>();

        /// <summary>
        /// Each property gets the store's value, else the shared value, else the type's default.
        /// </summary>
        public T LoadSetting<T>(int storeId = 0) where T : ISettings, new()
        {
            var settings = new T();
            foreach (var property in typeof(T).GetProperties().Where(p => p.CanWrite))
            {
                var key = Key(typeof(T), property.Name);
                if (this._values.TryGetValue((key, storeId), out var value) || this._values.TryGetValue((key, 0), out value))
                {
                    property.SetValue(settings, FromText(value, property.PropertyType));
                }
            }

            return settings;
        }

        public void SaveSetting<T>(T settings, int storeId = 0) where T : ISettings, new()
        {
            foreach (var property in typeof(T).GetProperties().Where(p => p.CanWrite))
            {
                this.SetSetting(Key(typeof(T), property.Name), property.GetValue(settings), storeId);
            }
        }

        public void SaveSetting<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector, int storeId = 0) where T : ISettings, new()
        {
            this.SetSetting(Key(keySelector), keySelector.Compile()(settings), storeId);
        }

        public bool SettingExists<T, TPropType>(Expression<Func<T, TPropType>> keySelector, int storeId = 0) where T : ISettings, new()
        {
            return this._values.ContainsKey((Key(keySelector), storeId));
        }

        public void DeleteSetting<T, TPropType>(Expression<Func<T, TPropType>> keySelector, int storeId = 0) where T : ISettings, new()
        {
            this._values.TryRemove((Key(keySelector), storeId), out _);
        }

        public void SetSetting<T>(string key, T value, int storeId = 0)
        {
            this._values[(key.ToLowerInvariant(), storeId)] = value is IEnumerable<string> list
                ? string.Join(",", list)
                : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public T GetSettingByKey<T>(string key, T defaultValue = default, int storeId = 0, bool loadSharedValueIfNotFound = false)
        {
            key = key.ToLowerInvariant();
            if (this._values.TryGetValue((key, storeId), out var value) ||
                (loadSharedValueIfNotFound && this._values.TryGetValue((key, 0), out value)))
            {
                return (T)FromText(value, typeof(T));
            }

            return defaultValue;
        }

        /// <summary>
        /// Nothing is cached: every read goes to the stored values.
        /// </summary>
        public void ClearCache()
        {
        }

        private static string Key<T, TPropType>(Expression<Func<T, TPropType>> keySelector)
        {
            return Key(typeof(T), ((MemberExpression)keySelector.Body).Member.Name);
        }

        private static string Key(Type type, string propertyName)
        {
            return (type.Name + "." + propertyName).ToLowerInvariant();
        }

        private static object FromText(string value, Type type)
        {
            return type == typeof(List<string>)
                ? value.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList()
                : TypeDescriptor.GetConverter(type).ConvertFromInvariantString(value);
        }
    }
}

namespace Nop.Services.Localization
{
    public interface ILocalizationService
    {
        string GetResource(string resourceKey);
    }

    /// <summary>
    /// Holds no resources, so every key is answered with itself, as for a missing resource.
    /// </summary>
    public class LocalizationService : ILocalizationService
    {
        public string GetResource(string resourceKey)
        {
            return resourceKey;
        }
    }
}

namespace Nop.Services.Media
{
    public interface IPictureService
    {
        string GetPictureUrl(int pictureId, int targetSize = 0, bool showDefaultPicture = true, string storeLocation = null, PictureType defaultPictureType = PictureType.Entity);
    }

    /// <summary>
    /// Makes the URL from the picture id; it stores and serves no pictures.
    /// </summary>
    public class PictureService : IPictureService
    {
        public string GetPictureUrl(int pictureId, int targetSize = 0, bool showDefaultPicture = true, string storeLocation = null, PictureType defaultPictureType = PictureType.Entity)
        {
            if (pictureId == 0 && !showDefaultPicture)
            {
                return string.Empty;
            }

            return (storeLocation ?? "/") + "images/thumbs/" + pictureId + "_" + targetSize + ".jpeg";
        }
    }
}

namespace Nop.Services.Gdpr
{
    public interface IGdprService
    {
        void InsertLog(GdprLog gdprLog);
    }

    /// <summary>
    /// Keeps the log entries in memory.
    /// </summary>
    public class GdprService : IGdprService
    {
        public ConcurrentQueue<GdprLog> Logs { get; } = new ConcurrentQueue<GdprLog>();

        public void InsertLog(GdprLog gdprLog)
        {
            this.Logs.Enqueue(gdprLog);
        }
    }
}
