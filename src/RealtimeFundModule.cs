/*
 * A Prism module that, when initialized, adds a RealtimeFund entry to the main menu and keeps
 * shared services in static properties for the module's views. OnInitialized must run before any
 * of those properties is read. The logger is reassigned on every call, while the container and the
 * three services are captured only on the first call and kept after that. RegisterTypes registers
 * nothing.
 */
using I4Framework;
using Prism.Ioc;
using Prism.Modularity;
using Puzzle.Interfaces.Infrastructure;
using Puzzle.Predefine.Domains.Menu;
using Puzzle.Predefine.Enum.Menu;
using Puzzle.Predefine.Interfaces.Menu;
using RealtimeFund.Views;
using Puzzle.Predefine.Interfaces.Services;
using Puzzle.Predefine.Interfaces.Services.Order;
using CommonServiceLocator;
using Puzzle.Predefine.Interfaces.Services.Quote;

namespace RealtimeFund
{
    public class RealtimeFundModule : IModule
    {
        /// <summary>
        /// Static so that views created from the menu entry can reach the container and services
        /// without injection; the properties are set only inside OnInitialized.
        /// </summary>
        public static IContainerProvider _containerProvider
        {
            get;
            private set;
        }

        public static IOrderService _orderService
        {
            get;
            private set;
        }

        public static IGobalSetting _gobalSetting
        {
            get;
            private set;
        }

        public static IQuoteService _quoteService
        {
            get;
            private set;
        }

        public static ICommonLogs CommonLogs
        {
            get;
            private set;
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            CommonLogs = containerProvider.Resolve<ICommonLogsFactory>().GetInstance();
            // 现有菜单管理器
            IMenuManagerFactory menuManagerFactory = containerProvider.Resolve<IMenuManagerFactory>();
            IMenuManager menuManager = menuManagerFactory.FetchMenuManager(menuManagerFactory.GetMainMenuName());
            // Registers the entry under the watcher menu group offset by 1000, with id 90011.
            // Opening it places a RealtimeFundView into the named region at the given default
            // size, minimum size and position.
            menuManager.UpdateMenuItem(MenuGroup.MainMenuWatcher + 1000, 90011, new MenuContext()
            {
                WindowTitle = "RealtimeFund",
                Group = MenuGroup.MainMenuWatcher + 1000,
                RegionName = "ContentRegionRealtimeFund",
                ControlName = "RealtimeFund",
                Width = 752,
                Height = 193,
                MinWidth = 147,
                MinHeight = 107,
                Left = 0,
                Top = 0,
                RegionType = typeof(RealtimeFundView)
            });

            // Only the first provider is kept, so a later initialization with another container
            // does not replace the services resolved from the first one.
            if (_containerProvider == null)
                _containerProvider = containerProvider;

            if (_orderService == null)
            {
                IOrderServiceFactory factory = _containerProvider.Resolve<IOrderServiceFactory>();
                _orderService = factory.FetchOrderService();
            }

            if(_gobalSetting == null)
            {
                _gobalSetting = _containerProvider.Resolve<IGobalSetting>();
            }

            if (_quoteService == null)
            {
                // Resolved through the global ServiceLocator rather than the container, so
                // ServiceLocator.Current must already be configured at this point.
                IQuoteServiceFactory factory = ServiceLocator.Current.GetInstance<IQuoteServiceFactory>();
                _quoteService = factory.FetchQuoteService();
            }
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }
    }
}
