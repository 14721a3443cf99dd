/*
 * Stand-in for the host program's menu managers: one menu per name, holding the items that
 * modules register; the main window shows the main menu's items.
 */
using System;
using System.Collections.Generic;
using Puzzle.Predefine.Domains.Menu;
using Puzzle.Predefine.Enum.Menu;
using Puzzle.Predefine.Interfaces.Menu;

namespace RealtimeFundHost
{
    public class MenuManager : IMenuManager
    {
        /// <summary>
        /// Keyed by group and id, in the order the items were first registered.
        /// </summary>
        public readonly Dictionary<Tuple<MenuGroup, int>, MenuContext> Items = new Dictionary<Tuple<MenuGroup, int>, MenuContext>();

        public void UpdateMenuItem(MenuGroup group, int id, MenuContext context)
        {
            Items[Tuple.Create(group, id)] = context;
        }
    }

    public class MenuManagerFactory : IMenuManagerFactory
    {
        private readonly Dictionary<string, MenuManager> menuManagers = new Dictionary<string, MenuManager>();

        public string GetMainMenuName()
        {
            return "MainMenu";
        }

        public IMenuManager FetchMenuManager(string name)
        {
            MenuManager menuManager;
            if (!menuManagers.TryGetValue(name, out menuManager))
            {
                menuManager = new MenuManager();
                menuManagers[name] = menuManager;
            }
            return menuManager;
        }
    }
}
