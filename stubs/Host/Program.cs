/*
 * The host example: does the host trading program's part for RealtimeFund. It registers the
 * stand-in services, starts the module, loads the module's strings and the theme's brushes, and
 * shows a main window whose menu opens each registered panel in a window of its own and chooses
 * the margin format. It passes the column-setting dialog's changes on to every open panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CommonServiceLocator;
using I4Framework.Define;
using Puzzle.Interfaces.Infrastructure;
using Puzzle.Predefine.Domains.Menu;
using Puzzle.Predefine.Enums.Services;
using Puzzle.Predefine.Interfaces;
using Puzzle.Predefine.Interfaces.Menu;
using Puzzle.Predefine.Interfaces.Services;
using Puzzle.Predefine.Interfaces.Services.Order;
using Puzzle.Predefine.Interfaces.Services.Quote;
using RealtimeFund;

namespace RealtimeFundHost
{
    public class Program
    {
        [STAThread]
        public static void Main()
        {
            Application app = new Application();
            app.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/RealtimeFund;component/RealtimeFundStrings.xaml") });
            // The theme's colours for rising, falling and unchanged figures.
            AddBrush(app, "OM_FG_Up", Colors.Red);
            AddBrush(app, "OM_FG_Down", Colors.Green);
            AddBrush(app, "OM_FG_Par", Colors.Black);

            HostContainer container = new HostContainer();
            container.RegisterInstance<ICommonLogsFactory>(new CommonLogsFactory());
            MenuManagerFactory menuManagerFactory = new MenuManagerFactory();
            container.RegisterInstance<IMenuManagerFactory>(menuManagerFactory);
            container.RegisterInstance<IOrderServiceFactory>(new OrderServiceFactory(new OrderService(I4Framework.Prop.AppRootPath + "FundData.xml", 3000)));
            GobalSetting gobalSetting = new GobalSetting();
            container.RegisterInstance<IGobalSetting>(gobalSetting);
            QuoteService quoteService = new QuoteService();
            container.RegisterInstance<IQuoteServiceFactory>(new QuoteServiceFactory(quoteService));
            ServiceLocator.SetLocatorProvider(() => container);

            RealtimeFundModule module = new RealtimeFundModule();
            module.RegisterTypes(container);
            module.OnInitialized(container);
            I4Framework.Func.RegisterMessage(new Program(), "RealtimeFund_ChangeColumnShowHide");

            Window main = CreateMainWindow((MenuManager)menuManagerFactory.FetchMenuManager(menuManagerFactory.GetMainMenuName()), gobalSetting, quoteService);
            app.MainWindow = main;
            app.Run(main);
        }

        /// <summary>
        /// Registered for RealtimeFund_ChangeColumnShowHide: a change made in a panel's
        /// column-setting dialog goes on to every open panel.
        /// </summary>
        public void OnFrameworkMessageEx(object sender, MessageType MsgType, object MsgData, object Group)
        {
            I4Framework.Func.SendMessage(this, MessageType.FromMain, null, "RealtimeFundView_ChangeColumnShowHide");
        }

        private static void AddBrush(Application app, string key, Color color)
        {
            SolidColorBrush brush = new SolidColorBrush(color);
            brush.Freeze();
            app.Resources[key] = brush;
        }

        private static Window CreateMainWindow(MenuManager menuManager, GobalSetting gobalSetting, QuoteService quoteService)
        {
            Window main = new Window { Title = "RealtimeFund host example", Width = 800, Height = 300 };
            MenuItem panels = new MenuItem { Header = "Panels" };
            foreach (MenuContext context in menuManager.Items.Values)
            {
                MenuItem item = new MenuItem { Header = context.WindowTitle };
                item.Click += (sender, e) => OpenPanel(main, context);
                panels.Items.Add(item);
            }
            // Choosing a format publishes App_MarginIsInteger, as the host program does.
            MenuItem format = new MenuItem { Header = "Margin format" };
            foreach (MarginIsIntegerType type in Enum.GetValues(typeof(MarginIsIntegerType)))
            {
                MenuItem item = new MenuItem { Header = type.ToString(), IsCheckable = true, IsChecked = type == gobalSetting.MarginIsIntegerType };
                item.Click += (sender, e) =>
                {
                    foreach (MenuItem other in format.Items) other.IsChecked = other == item;
                    gobalSetting.MarginIsIntegerType = type;
                    quoteService.Publish("App_MarginIsInteger");
                };
                format.Items.Add(item);
            }
            Menu menu = new Menu { Items = { panels, format } };
            DockPanel.SetDock(menu, Dock.Top);
            main.Content = new DockPanel { Children = { menu } };
            return main;
        }

        /// <summary>
        /// Creates the item's panel and shows it in a window of its own, handed to the panel first.
        /// </summary>
        private static void OpenPanel(Window main, MenuContext context)
        {
            UserControl panel = (UserControl)Activator.CreateInstance(context.RegionType);
            MdiWindow window = new MdiWindow(context, panel) { Owner = main };
            ((IAddNewTabWidget)panel).SetMdiWindow(window);
            window.Show();
        }
    }
}
