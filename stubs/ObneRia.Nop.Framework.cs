// Replaces the maker's framework ObneRia.Nop.Framework, which can't be had here: written from the
// plug-in's calls, with only the members that it uses. Admin sign-in is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Mapster;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core;
using Nop.Core.Configuration;
using Nop.Services.Configuration;
using Nop.Web.Framework.Menu;
using ObneRia.Nop.Framework.AutoMapper;

namespace ObneRia.Nop.Framework.Areas.Admin.ControllerAttributes
{
    /// <summary>
    /// Marks a controller as needing the right to manage plug-ins. Admin sign-in is not rebuilt, so
    /// this replacement admits every request.
    /// </summary>
    public class ManagePluginsAdminAuthorizeAttribute : Attribute
    {
        public ManagePluginsAdminAuthorizeAttribute(string systemName, bool value)
        {
        }
    }
}

namespace ObneRia.Nop.Framework.Areas.Admin.Controllers
{
    [Area("Admin")]
    public abstract class BasenorveRiaAdminController : Controller
    {
        protected IStoreContext StoreContext => this.HttpContext.RequestServices.GetRequiredService<IStoreContext>();

        /// <summary>
        /// Kept in TempData under "SuccessNotification" for the next page to show.
        /// </summary>
        protected void SuccessNotification(string message)
        {
            this.TempData["SuccessNotification"] = message;
        }
    }
}

namespace ObneRia.Nop.Framework.Controllers
{
    public abstract class BasenorveRiaPublicController : Controller
    {
    }
}

namespace ObneRia.Nop.Framework.Areas.Admin.Helpers
{
    /// <summary>
    /// Reads and writes single settings of one store scope; scope 0 is the shared value.
    /// </summary>
    public class StoreScopeSettingsHelper<T> where T : ISettings, new()
    {
        private readonly T _settings;
        private readonly int _storeScope;
        private readonly ISettingService _settingService;

        public StoreScopeSettingsHelper(T settings, int storeScope, ISettingService settingService)
        {
            this._settings = settings;
            this._storeScope = storeScope;
            this._settingService = settingService;
        }

        /// <summary>
        /// True when the scope's store has its own value for the property.
        /// </summary>
        public bool SettingExists<TPropType>(Expression<Func<T, TPropType>> keySelector)
        {
            return this._settingService.SettingExists(keySelector, this._storeScope);
        }

        /// <summary>
        /// Saves the property's value for the scope when overridden or shared; otherwise deletes the
        /// store's own value so that the shared one applies again.
        /// </summary>
        public void SaveStoreSetting<TPropType>(bool overrideForStore, Expression<Func<T, TPropType>> keySelector)
        {
            if (overrideForStore || this._storeScope == 0)
            {
                this._settingService.SaveSetting(this._settings, keySelector, this._storeScope);
            }
            else
            {
                this._settingService.DeleteSetting(keySelector, this._storeScope);
            }
        }
    }
}

namespace ObneRia.Nop.Framework.AutoMapper
{
    /// <summary>
    /// Maps through Mapster with only the registered maps: a pair with no map fails.
    /// </summary>
    public static class MapperExtensions
    {
        internal static TypeAdapterConfig Configuration { get; } = new TypeAdapterConfig { RequireExplicitMapping = true };

        public static TDestination MapTo<TSource, TDestination>(this TSource source)
        {
            return source.Adapt<TSource, TDestination>(Configuration);
        }

        /// <summary>
        /// Maps onto the given object and returns it.
        /// </summary>
        public static TDestination MapTo<TSource, TDestination>(this TSource source, TDestination destination)
        {
            return source.Adapt(destination, Configuration);
        }
    }
}

namespace ObneRia.Nop.Framework.DependancyRegistrar
{
    public abstract class BaseDependancyRegistrarnorveRia
    {
        /// <summary>
        /// Called by the host once at start.
        /// </summary>
        public void Register()
        {
            this.CreateModelMappings();
        }

        protected abstract void CreateModelMappings();

        /// <summary>
        /// Registers the map both ways.
        /// </summary>
        protected void CreateMvcModelMap<TModel, TEntity>()
        {
            MapperExtensions.Configuration.NewConfig<TModel, TEntity>();
            MapperExtensions.Configuration.NewConfig<TEntity, TModel>();
        }
    }
}

namespace ObneRia.Nop.Framework.Plugin
{
    public class MenuItemnorveRia
    {
        public string SubMenuName { get; set; }

        public string SubMenuRelativePath { get; set; }
    }

    public abstract class BaseAdminWidgetPluginnorveRia
    {
        private readonly List<MenuItemnorveRia> _menuItems;
        private readonly string _menuResourceName;

        public BaseAdminWidgetPluginnorveRia(List<MenuItemnorveRia> menuItems, string menuResourceName, string systemName, bool isTrialVersion, string urlInStore)
        {
            this._menuItems = menuItems;
            this._menuResourceName = menuResourceName;
        }

        /// <summary>
        /// The stand-in host serves the store at the site's root.
        /// </summary>
        public string StoreLocation => "/";

        public void Install()
        {
            this.InstallAdditionalSettings();
        }

        public virtual string GetConfigurationPageUrl()
        {
            return null;
        }

        public abstract string GetWidgetViewComponentName(string widgetZone);

        /// <summary>
        /// Adds a node titled by the menu resource, with one child per menu item, to the host's
        /// admin menu.
        /// </summary>
        public void ManageSiteMap(SiteMapNode rootNode)
        {
            var pluginNode = new SiteMapNode { Title = this._menuResourceName };
            foreach (var menuItem in this._menuItems)
            {
                pluginNode.ChildNodes.Add(new SiteMapNode { Title = menuItem.SubMenuName, Url = this.StoreLocation + "Admin/" + menuItem.SubMenuRelativePath });
            }

            rootNode.ChildNodes.Add(pluginNode);
        }

        protected abstract void InstallAdditionalSettings();
    }
}

namespace ObneRia.Nop.Framework.Routing
{
    public abstract class BaseRouteProvider
    {
        protected BaseRouteProvider(bool value)
        {
        }

        protected abstract string PluginSystemName { get; }

        /// <summary>
        /// Called by the host once at start.
        /// </summary>
        public void RegisterRoutes(IEndpointRouteBuilder routes)
        {
            this.RegisterRoutesAccessibleByName(routes);
        }

        protected virtual void RegisterRoutesAccessibleByName(IEndpointRouteBuilder routes)
        {
        }

        /// <summary>
        /// The stand-in host has one language and no language URLs, so the prefix is empty.
        /// </summary>
        protected string GetRouteLanguagePattern(IEndpointRouteBuilder routes)
        {
            return string.Empty;
        }
    }
}

namespace ObneRia.Nop.Framework.Theme
{
    public static class ThemeHelper
    {
        /// <summary>
        /// The stand-in host has one theme.
        /// </summary>
        public static string GetPluginTheme(string systemName)
        {
            return "DefaultTheme";
        }
    }
}
