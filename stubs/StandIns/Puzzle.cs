/*
 * Stand-in for the host program's API (logs, main menu, services, trading data and the window
 * that hosts a panel): only the types and members that RealtimeFund uses. The host example in
 * stubs/Host implements them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Puzzle.Interfaces.Infrastructure
{
    public interface ICommonLogs
    {
        void Debug(object sender, string message);
        void Debug(string message);
        void Error(object sender, Exception exception);
        void Error(string message);
    }

    public interface ICommonLogsFactory
    {
        ICommonLogs GetInstance();
    }
}

namespace Puzzle.Predefine.Enum.Menu
{
    public enum MenuGroup
    {
        MainMenuWatcher,
    }
}

namespace Puzzle.Predefine.Domains.Menu
{
    using Puzzle.Predefine.Enum.Menu;

    /// <summary>
    /// A menu item's window: RegionType is the panel to create, the sizes are the window's.
    /// </summary>
    public class MenuContext
    {
        public string WindowTitle { get; set; }
        public MenuGroup Group { get; set; }
        public string RegionName { get; set; }
        public string ControlName { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double MinWidth { get; set; }
        public double MinHeight { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }
        public Type RegionType { get; set; }
    }
}

namespace Puzzle.Predefine.Interfaces.Menu
{
    using Puzzle.Predefine.Domains.Menu;
    using Puzzle.Predefine.Enum.Menu;

    public interface IMenuManager
    {
        void UpdateMenuItem(MenuGroup group, int id, MenuContext context);
    }

    public interface IMenuManagerFactory
    {
        string GetMainMenuName();
        IMenuManager FetchMenuManager(string name);
    }
}

namespace Puzzle.Predefine.Enums.Services
{
    public enum AccountGroupType
    {
        Normal,
        AllAccountMgn,
    }

    /// <summary>
    /// How margin figures are formatted: Integer as N0, N2 with two decimals, Default as N.
    /// </summary>
    public enum MarginIsIntegerType
    {
        Default,
        Integer,
        N2,
    }
}

namespace Puzzle.Predefine.Interfaces.Services
{
    using Puzzle.Predefine.Enums.Services;

    public interface IGobalSetting
    {
        MarginIsIntegerType MarginIsIntegerType { get; }
    }
}

namespace Puzzle.Predefine.Domains.Services.Order
{
    using Puzzle.Predefine.Enums.Services;

    public enum MarginDataType
    {
        RealTime = 0,
        Query = 1,
    }

    public class TradingAccount
    {
        public string BrokerId { get; set; }
        public string AccountId { get; set; }
        public string DisplayName { get; set; }
        public AccountGroupType AccountGroupType { get; set; }
    }

    /// <summary>
    /// One account's funds in one settlement currency; the figures are kept as received.
    /// </summary>
    public class BalanceMargin
    {
        public string BrokerID { get; set; }
        public string AccountID { get; set; }
        public MarginDataType MarginDataType { get; set; }
        public string CurrencyToClient { get; set; }
        public string CurrencyToSystem { get; set; }
        public string EndingBalance { get; set; }
        public string GrossPL { get; set; }
        public string FloatProfitByTrade { get; set; }
        public string FloatProfitByDate { get; set; }
        public string Commissions { get; set; }
        public string EstCommission { get; set; }
        public string FrozenCommission { get; set; }
        public string OptionPremium { get; set; }
        public string CurrMargin { get; set; }
        public string FrozenMargin { get; set; }
        public string Deposit { get; set; }
        public string Withdraw { get; set; }
        public string ExcessEquity { get; set; }
        public string TotalEquity { get; set; }
        public string RiskRate { get; set; }
        public string MarketPremium { get; set; }
        public string GrossOptionPL { get; set; }
        public string OptionPremiumCoin { get; set; }
        public string FrozenCash { get; set; }
        public string PnL { get; set; }
        public string TdBSPnL { get; set; }
    }
}

namespace Puzzle.Predefine.Interfaces.Services.Order
{
    using Puzzle.Predefine.Domains.Services.Order;

    public interface IOrderService
    {
        /// <summary>
        /// A pushed margin row, with isLast on the last row of its account.
        /// </summary>
        event Action<BalanceMargin, string, bool> OnBalanceMargin;
        event Action OnAccountUpdate;

        void QueryMargin(string brokerId, string accountId, string option, Action<BalanceMargin> callback);
        List<TradingAccount> GetTradingAccount();
    }

    public interface IOrderServiceFactory
    {
        IOrderService FetchOrderService();
    }
}

namespace Puzzle.Predefine.Interfaces.Services.Quote
{
    public interface IQuoteService
    {
        event Action<string, int, string, object> OnSetTopic;

        void TopicSub(string topic);
    }

    public interface IQuoteServiceFactory
    {
        IQuoteService FetchQuoteService();
    }
}

namespace Puzzle.Predefine.Interfaces
{
    public interface IMdiWindow
    {
        /// <summary>
        /// Shows the panel's setting items in the window's own menu.
        /// </summary>
        void SetSettingItem(List<MenuItem> items);
    }

    public interface IAddNewTabWidget
    {
        void SetMdiWindow(IMdiWindow mdiWindow);
        void Dispose();
    }
}
