/*
 * The host example's window for one panel: sized and placed from its menu item, the panel's
 * setting items in the window's own menu, and the panel's Tag (the account id) as its title.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Puzzle.Predefine.Domains.Menu;
using Puzzle.Predefine.Interfaces;

namespace RealtimeFundHost
{
    public class MdiWindow : Window, IMdiWindow
    {
        private readonly Menu settingMenu = new Menu();

        public MdiWindow(MenuContext context, UserControl panel)
        {
            WindowStartupLocation = WindowStartupLocation.Manual;
            Width = context.Width;
            Height = context.Height;
            MinWidth = context.MinWidth;
            MinHeight = context.MinHeight;
            Left = context.Left;
            Top = context.Top;
            SetBinding(TitleProperty, new Binding("Tag") { Source = panel, TargetNullValue = context.WindowTitle });
            DockPanel.SetDock(settingMenu, Dock.Top);
            Content = new DockPanel { Children = { settingMenu, panel } };
            Closed += (sender, e) => ((IAddNewTabWidget)panel).Dispose();
        }

        /// <summary>
        /// Each call replaces the items of the last one.
        /// </summary>
        public void SetSettingItem(List<MenuItem> items)
        {
            settingMenu.Items.Clear();
            foreach (MenuItem item in items) settingMenu.Items.Add(item);
        }
    }
}
