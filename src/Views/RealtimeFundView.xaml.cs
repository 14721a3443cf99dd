/*
 * Shows a trading account's fund figures in a data grid and lets the user choose which figure
 * columns appear, how the data is fetched and how often it refreshes. The constructor takes its
 * view model from the markup's DataContext and hooks order and quote service events. It then reads
 * 23 column flags into static fields, first from a default ini file and then from a user ini file
 * that overrides it. On the first Loaded event those flags hide columns, and SetSettingItem builds
 * a grid context menu of column toggles plus a column-setting and auto-refresh menu for the
 * hosting MDI window. Clicks on those items update the static flags, the columns and the user ini
 * file together, and Dispose detaches what the constructor attached.
 */
using Puzzle.Predefine.Domains.Services.Order;
using Puzzle.Predefine.Interfaces;
using RealtimeFund.ViewModels;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace RealtimeFund.Views
{
    public partial class RealtimeFundView : UserControl, IAddNewTabWidget
    {
        /// <summary>
        /// Logger taken from the module once for the whole type. The constructor, settings window
        /// and topic handler log exceptions here, while the selection handlers send theirs to Trace
        /// instead.
        /// </summary>
        private static readonly Puzzle.Interfaces.Infrastructure.ICommonLogs commonLogs = RealtimeFundModule.CommonLogs;

        /// <summary>
        /// Ini section for the column flags. The auto-refresh code uses the same name as a literal
        /// rather than through this field.
        /// </summary>
        public static string user_setting_section = "RealtimeFund";
        /// <summary>
        /// Default settings file, read first. Values in user_setting_file are read second and take
        /// precedence, and every write in this class goes to user_setting_file, never to this file.
        /// </summary>
        public static string user_setting_default_file = I4Framework.Prop.AppRootPath + "UserSetting_default.ini";
        public static string user_setting_file = I4Framework.Prop.AppRootPath + "UserSetting.ini";
        /// <summary>
        /// Column flags are static, so all open instances share them, and each new constructor
        /// reloads them from the ini files. A flag of "1" shows its column; any other text, such as
        /// "0", "" or "true", hides it on load and leaves its menu item unchecked. The values
        /// written here apply only when neither file has the key.
        /// </summary>
        public static string setting_Mode = "0";
        public static string setting_EndingBalance = "0";
        public static string setting_GrossPL = "1";
        public static string setting_FloatProfitByTrade = "1";
        public static string setting_FloatProfitByDate = "1";
        public static string setting_Commissions = "1";
        public static string setting_EstCommission = "0";
        public static string setting_FrozenCommission = "0";
        public static string setting_OptionPremium = "1";
        public static string setting_CurrMargin = "1";
        public static string setting_FrozenMargin = "0";
        public static string setting_Deposit = "0";
        public static string setting_Withdraw = "0";
        public static string setting_ExcessEquity = "1";
        public static string setting_TotalEquity = "1";
        public static string setting_Risk = "1";
        public static string setting_MarketPremium = "1";
        public static string setting_GrossOptionPL = "0";
        public static string setting_OptionPremiumCoin = "1";
        public static string setting_FrozenCash = "0";
        public static string setting_PnL = "1";
        public static string setting_TdBSPnL = "1";
        public static string setting_CurrencyToClient = "1";

        /// <summary>
        /// Column visibility record read from the app-wide property RealtimeFund_ColumnVisible on
        /// first load and stored back under the same key as it was read.
        /// </summary>
        public string ColumnVisible = "";
        /// <summary>
        /// Channel id for the tab host; it stays Guid.Empty until SetChannelId is called.
        /// </summary>
        private Guid m_objChannel = Guid.Empty;
        private IMdiWindow m_objMDIWindow;
        /// <summary>
        /// View model supplied by the markup's DataContext. Only OnAccountUpdate checks it for
        /// null; the other handlers call it directly.
        /// </summary>
        RealtimeFundViewModel viewModel = null;
        /// <summary>
        /// Set on the first Loaded event so the column hiding runs once, since WPF can raise Loaded
        /// again when the control is re-attached to the visual tree.
        /// </summary>
        bool isLoad = false;
        Puzzle.Predefine.Interfaces.Services.Order.IOrderService _orderService;
        Puzzle.Predefine.Interfaces.Services.Quote.IQuoteService _quoteService;
        /// <summary>
        /// Column toggle items for the grid's context menu, built once in SetSettingItem while the
        /// list is empty.
        /// </summary>
        public List<System.Windows.Controls.MenuItem> list_menuItem = new List<System.Windows.Controls.MenuItem>();
        /// <summary>
        /// Items handed to the MDI window's settings menu: the column-setting entry followed by the
        /// auto-refresh entry.
        /// </summary>
        public List<System.Windows.Controls.MenuItem> list_menuItem2 = new List<System.Windows.Controls.MenuItem>();
        /// <summary>
        /// Parent auto-refresh item. Its header shows the current interval and its children are the
        /// interval choices; Item_second_Click rewrites the header.
        /// </summary>
        MenuItem item_autoRefresh = null;

        #region Entry
        /// <summary>
        /// The order of steps matters. InitializeComponent creates the named columns and the
        /// DataContext, the view model needs its view reference before its service events are set,
        /// and the static flags are loaded last so the Loaded handler can apply them.
        /// </summary>
        public RealtimeFundView()
        {
            InitializeComponent();

            // This cast works only after InitializeComponent has assigned the DataContext from the
            // markup.
            viewModel = this.DataContext as RealtimeFundViewModel;
            viewModel.view = this;
            viewModel.SetServiceEvents();
            // The view model's account refresh runs here directly, and again through the
            // OnAccountUpdate call below, which marshals it through the Dispatcher.
            viewModel.OnAccountUpdate();
            // Registers for the framework message group that OnFrameworkMessageEx answers by
            // reapplying column visibility; Dispose unregisters it.
            I4Framework.Func.RegisterMessage(this, "RealtimeFundView_ChangeColumnShowHide");
            _orderService = RealtimeFundModule._orderService;
            // Account updates from the order service are routed through OnAccountUpdate so that
            // the view model works on the UI thread.
            _orderService.OnAccountUpdate += OnAccountUpdate;
            _quoteService = RealtimeFundModule._quoteService;
            _quoteService.OnSetTopic += OnSetTopic;
            // Subscribes to the topic that OnSetTopic watches. When that topic changes, the view
            // model's handlers are reset and the shown data is cleared.
            _quoteService.TopicSub("App_MarginIsInteger");
            OnAccountUpdate();
            try
            {
                // Each read passes the current value as its fallback, so the keys are layered. For
                // example, GrossPL starts as "1", GrossPL=0 in the default file makes it "0", and
                // it stays "0" if the user file lacks the key; GrossPL=1 in the user file would
                // turn it back to "1".
                if (System.IO.File.Exists(user_setting_default_file))
                {
                    //模式
                    setting_Mode = TCoreAPI.Util.ReadString(user_setting_section, "Mode", setting_Mode, user_setting_default_file);
                    setting_EndingBalance = TCoreAPI.Util.ReadString(user_setting_section, "EndingBalance", setting_EndingBalance, user_setting_default_file);
                    setting_GrossPL = TCoreAPI.Util.ReadString(user_setting_section, "GrossPL", setting_GrossPL, user_setting_default_file);
                    setting_FloatProfitByTrade = TCoreAPI.Util.ReadString(user_setting_section, "FloatProfitByTrade", setting_FloatProfitByTrade, user_setting_default_file);
                    setting_FloatProfitByDate = TCoreAPI.Util.ReadString(user_setting_section, "FloatProfitByDate", setting_FloatProfitByDate, user_setting_default_file);
                    setting_Commissions = TCoreAPI.Util.ReadString(user_setting_section, "Commissions", setting_Commissions, user_setting_default_file);
                    setting_EstCommission = TCoreAPI.Util.ReadString(user_setting_section, "EstCommission", setting_EstCommission, user_setting_default_file);
                    setting_FrozenCommission = TCoreAPI.Util.ReadString(user_setting_section, "FrozenCommission", setting_FrozenCommission, user_setting_default_file);
                    setting_OptionPremium = TCoreAPI.Util.ReadString(user_setting_section, "OptionPremium", setting_OptionPremium, user_setting_default_file);
                    setting_CurrMargin = TCoreAPI.Util.ReadString(user_setting_section, "CurrMargin", setting_CurrMargin, user_setting_default_file);
                    setting_FrozenMargin = TCoreAPI.Util.ReadString(user_setting_section, "FrozenMargin", setting_FrozenMargin, user_setting_default_file);
                    setting_Deposit = TCoreAPI.Util.ReadString(user_setting_section, "Deposit", setting_Deposit, user_setting_default_file);
                    setting_Withdraw = TCoreAPI.Util.ReadString(user_setting_section, "Withdraw", setting_Withdraw, user_setting_default_file);
                    setting_ExcessEquity = TCoreAPI.Util.ReadString(user_setting_section, "ExcessEquity", setting_ExcessEquity, user_setting_default_file);
                    setting_TotalEquity = TCoreAPI.Util.ReadString(user_setting_section, "TotalEquity", setting_TotalEquity, user_setting_default_file);
                    setting_Risk = TCoreAPI.Util.ReadString(user_setting_section, "Risk", setting_Risk, user_setting_default_file);
                    setting_MarketPremium = TCoreAPI.Util.ReadString(user_setting_section, "MarketPremium", setting_MarketPremium, user_setting_default_file);
                    setting_GrossOptionPL = TCoreAPI.Util.ReadString(user_setting_section, "GrossOptionPL", setting_GrossOptionPL, user_setting_default_file);
                    setting_OptionPremiumCoin = TCoreAPI.Util.ReadString(user_setting_section, "OptionPremiumCoin", setting_OptionPremiumCoin, user_setting_default_file);
                    setting_FrozenCash = TCoreAPI.Util.ReadString(user_setting_section, "FrozenCash", setting_FrozenCash, user_setting_default_file);
                    setting_PnL = TCoreAPI.Util.ReadString(user_setting_section, "PnL", setting_PnL, user_setting_default_file);
                    setting_TdBSPnL = TCoreAPI.Util.ReadString(user_setting_section, "TdBSPnL", setting_TdBSPnL, user_setting_default_file);
                    setting_CurrencyToClient = TCoreAPI.Util.ReadString(user_setting_section, "CurrencyToClient", setting_CurrencyToClient, user_setting_default_file);
                }
                // Read second, so any key present here overrides the default file. Missing keys
                // keep whatever the earlier steps produced.
                if (System.IO.File.Exists(user_setting_file))
                {
                    //模式
                    setting_Mode = TCoreAPI.Util.ReadString(user_setting_section, "Mode", setting_Mode, user_setting_file);
                    setting_EndingBalance = TCoreAPI.Util.ReadString(user_setting_section, "EndingBalance", setting_EndingBalance, user_setting_file);
                    setting_GrossPL = TCoreAPI.Util.ReadString(user_setting_section, "GrossPL", setting_GrossPL, user_setting_file);
                    setting_FloatProfitByTrade = TCoreAPI.Util.ReadString(user_setting_section, "FloatProfitByTrade", setting_FloatProfitByTrade, user_setting_file);
                    setting_FloatProfitByDate = TCoreAPI.Util.ReadString(user_setting_section, "FloatProfitByDate", setting_FloatProfitByDate, user_setting_file);
                    setting_Commissions = TCoreAPI.Util.ReadString(user_setting_section, "Commissions", setting_Commissions, user_setting_file);
                    setting_EstCommission = TCoreAPI.Util.ReadString(user_setting_section, "EstCommission", setting_EstCommission, user_setting_file);
                    setting_FrozenCommission = TCoreAPI.Util.ReadString(user_setting_section, "FrozenCommission", setting_FrozenCommission, user_setting_file);
                    setting_OptionPremium = TCoreAPI.Util.ReadString(user_setting_section, "OptionPremium", setting_OptionPremium, user_setting_file);
                    setting_CurrMargin = TCoreAPI.Util.ReadString(user_setting_section, "CurrMargin", setting_CurrMargin, user_setting_file);
                    setting_FrozenMargin = TCoreAPI.Util.ReadString(user_setting_section, "FrozenMargin", setting_FrozenMargin, user_setting_file);
                    setting_Deposit = TCoreAPI.Util.ReadString(user_setting_section, "Deposit", setting_Deposit, user_setting_file);
                    setting_Withdraw = TCoreAPI.Util.ReadString(user_setting_section, "Withdraw", setting_Withdraw, user_setting_file);
                    setting_ExcessEquity = TCoreAPI.Util.ReadString(user_setting_section, "ExcessEquity", setting_ExcessEquity, user_setting_file);
                    setting_TotalEquity = TCoreAPI.Util.ReadString(user_setting_section, "TotalEquity", setting_TotalEquity, user_setting_file);
                    setting_Risk = TCoreAPI.Util.ReadString(user_setting_section, "Risk", setting_Risk, user_setting_file);
                    setting_MarketPremium = TCoreAPI.Util.ReadString(user_setting_section, "MarketPremium", setting_MarketPremium, user_setting_file);
                    setting_GrossOptionPL = TCoreAPI.Util.ReadString(user_setting_section, "GrossOptionPL", setting_GrossOptionPL, user_setting_file);
                    setting_OptionPremiumCoin = TCoreAPI.Util.ReadString(user_setting_section, "OptionPremiumCoin", setting_OptionPremiumCoin, user_setting_file);
                    setting_FrozenCash = TCoreAPI.Util.ReadString(user_setting_section, "FrozenCash", setting_FrozenCash, user_setting_file);
                    setting_PnL = TCoreAPI.Util.ReadString(user_setting_section, "PnL", setting_PnL, user_setting_file);
                    setting_TdBSPnL = TCoreAPI.Util.ReadString(user_setting_section, "TdBSPnL", setting_TdBSPnL, user_setting_file);
                    setting_CurrencyToClient = TCoreAPI.Util.ReadString(user_setting_section, "CurrencyToClient", setting_CurrencyToClient, user_setting_file);
                }
            }
            catch (Exception ex)
            {
                // A failure stops further reads but keeps the flags already loaded, and the
                // control is still constructed.
                commonLogs.Error(this, ex);
            }
        }

        #endregion



        /// <summary>
        /// Handler for the order service's account update. Dispatcher.Invoke runs the view model
        /// refresh on this control's UI thread and blocks the raising thread until it returns.
        /// Nothing happens before the view model exists.
        /// </summary>
        void OnAccountUpdate()
        {
            if (viewModel != null)
            {
                this.Dispatcher.Invoke(delegate
                {
                    viewModel.OnAccountUpdate();
                });
            }
        }

        public Guid GetChannelId() => m_objChannel;

        public IMdiWindow MdiWindow => m_objMDIWindow;

        public void Dispose()
        {
            // The handlers the constructor attached are removed here, and auto-refresh stops without
            // changing the saved interval.
            viewModel.UnSetServiceEvents();
            viewModel.AutoRefreshTime = 0;
            _orderService.OnAccountUpdate -= OnAccountUpdate;
            _quoteService.OnSetTopic -= OnSetTopic;
            I4Framework.Func.UnRegisterMessage(this, "RealtimeFundView_ChangeColumnShowHide");
        }

        /// <summary>
        /// Stores the host's channel id, which GetChannelId returns.
        /// </summary>
        public void SetChannelId(Guid channel)
        {
            m_objChannel = channel;
        }

        /// <summary>
        /// Always returns an empty string, and SetSettingString ignores its input. Column and
        /// refresh choices are kept in the ini files and the app property, not in the host's
        /// setting string.
        /// </summary>
        public string GetSettingString()
        {
            return "";
        }

        public void SetSettingString(string setting)
        {

        }

        public void SetMdiWindow(IMdiWindow mdiWindow)
        {
            m_objMDIWindow = mdiWindow;
        }

        /// <summary>
        /// The tab parameter is not used; only the MDI window is kept, as in SetMdiWindow.
        /// </summary>
        public void SetNewTabParameter(IMdiWindow mdiWindow, object parameter)
        {
            m_objMDIWindow = mdiWindow;
        }

        /// <summary>
        /// On the first Loaded only, this fetches the column record, applies it, and then hides
        /// every column whose flag is not "1". This handler only sets Hidden, so a column whose
        /// flag is "1" keeps whatever visibility the markup or the column record gave it.
        /// </summary>
        private void RealtimeFundView_Loaded(object sender, RoutedEventArgs e)
        {
            if (!isLoad)
            {
                isLoad = true;
                // Reads the app-wide record and stores it back under the same key unchanged.
                ColumnVisible = I4Framework.Func.GetAppCommonProperty("RealtimeFund_ColumnVisible", "").ToString();
                I4Framework.Func.SetAppCommonProperty("RealtimeFund_ColumnVisible", this.ColumnVisible);
                // The record is applied before the flags below, so a flag other than "1" hides a
                // column even if the record shows it.
                ChangeGridVisibleByRecord();
                // For example, with Mode=0 in either file, setting_Mode is "0", so the Mode column
                // is hidden and its menu item starts unchecked.
                if (setting_Mode != "1") Mode.Visibility = Visibility.Hidden;
                if (setting_EndingBalance != "1") EndingBalance.Visibility = Visibility.Hidden;
                if (setting_GrossPL != "1") GrossPL.Visibility = Visibility.Hidden;
                if (setting_FloatProfitByTrade != "1") FloatProfitByTrade.Visibility = Visibility.Hidden;
                if (setting_FloatProfitByDate != "1") FloatProfitByDate.Visibility = Visibility.Hidden;
                if (setting_Commissions != "1") Commissions.Visibility = Visibility.Hidden;
                if (setting_EstCommission != "1") EstCommission.Visibility = Visibility.Hidden;
                if (setting_FrozenCommission != "1") FrozenCommission.Visibility = Visibility.Hidden;
                if (setting_OptionPremium != "1") OptionPremium.Visibility = Visibility.Hidden;
                if (setting_CurrMargin != "1") CurrMargin.Visibility = Visibility.Hidden;
                if (setting_FrozenMargin != "1") FrozenMargin.Visibility = Visibility.Hidden;
                if (setting_Deposit != "1") Deposit.Visibility = Visibility.Hidden;
                if (setting_Withdraw != "1") Withdraw.Visibility = Visibility.Hidden;
                if (setting_ExcessEquity != "1") ExcessEquity.Visibility = Visibility.Hidden;
                if (setting_TotalEquity != "1") TotalEquity.Visibility = Visibility.Hidden;
                if (setting_Risk != "1") Risk.Visibility = Visibility.Hidden;
                if (setting_MarketPremium != "1") MarketPremium.Visibility = Visibility.Hidden;
                if (setting_GrossOptionPL != "1") GrossOptionPL.Visibility = Visibility.Hidden;
                if (setting_OptionPremiumCoin != "1") OptionPremiumCoin.Visibility = Visibility.Hidden;
                if (setting_FrozenCash != "1") FrozenCash.Visibility = Visibility.Hidden;
                if (setting_PnL != "1") PnL.Visibility = Visibility.Hidden;
                if (setting_TdBSPnL != "1") TdBSPnL.Visibility = Visibility.Hidden;

                if (setting_CurrencyToClient != "1") CurrencyToClient.Visibility = Visibility.Hidden;
            }
            // Runs on every Loaded. After the first call, the menus are already built and only
            // list_menuItem2 is passed to the MDI window again.
            SetSettingItem();

        }


        #region 事件

        /// <summary>
        /// Switching account first empties the currency list. It then either clears the display
        /// when nothing usable is selected, or resets the view model for the new account and
        /// fetches its data. Exceptions go only to Trace.
        /// </summary>
        public void cbAccount_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                viewModel.ListCurrencyToClient.Clear();
                //先確認是否要重訂主題
                if (cbAccount.SelectedItem == null || (cbAccount.SelectedItem as ComboBoxItem).Tag == null)
                {
                    // With no account, or an item without a Tag, the display is cleared and the
                    // control's Tag falls back to the resource title instead of an account id.
                    viewModel.ClearShowRealtimeFundData();
                    this.Tag = I4Framework.Func.GetResource("RealtimeFund.Title.k00", "Column Setting").ToString();
                    WriteLog(this, "cbAccount_SelectionChanged: null");
                    return;
                }

                viewModel.ChangeTradingAccount(); // 這邊要重新設定環境

                WriteLog(this, "cbAccount_SelectionChanged:" + (cbAccount.SelectedItem as ComboBoxItem).Tag.ToString());
                // Query mode removes the service handlers, so they are reattached before fetching
                // when they are not set.
                if (!viewModel._IsSetServiceEvents) viewModel.SetServiceEvents();
                viewModel.GetRealtimeFundData();
                // The item Tag is read as a TradingAccount, and its AccountId becomes the
                // control's Tag.
                this.Tag = ((cbAccount.SelectedItem as ComboBoxItem).Tag as TradingAccount).AccountId;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Any currency change clears the shown data first. With no usable selection, the control's
        /// Tag reverts to the resource title and nothing is fetched. Unlike the account handler,
        /// this one does not reset the trading account.
        /// </summary>
        private void cbCurrencyToClient_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                viewModel.ClearShowRealtimeFundData();
                if (cbCurrencyToClient.SelectedItem == null || (cbCurrencyToClient.SelectedItem as ComboBoxItem).Tag == null)
                {
                    this.Tag = I4Framework.Func.GetResource("RealtimeFund.Title.k00", "Column Setting").ToString();
                    WriteLog(this, "cbCurrencyToClient_SelectionChanged: null");
                    return;
                }
                if (!viewModel._IsSetServiceEvents) viewModel.SetServiceEvents();
                viewModel.GetRealtimeFundData();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Chooses between query mode and real-time mode by comparing the selected item's text with
        /// the localized k02 resource. The item text in the markup must therefore match that
        /// resource exactly to reach query mode.
        /// </summary>
        private void cbMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Returns while btnQuery is not yet assigned, which covers a selection event
                // raised while the markup is still loading.
                if (btnQuery == null) return;
                WriteLog(this, "cbMode_SelectionChanged:" + (cbMode.SelectedItem as ComboBoxItem).Content.ToString());
                // Query mode shows the button, stops the live service events and runs one search.
                // After that, new data arrives only through btnQuery clicks.
                if ((cbMode.SelectedItem as ComboBoxItem).Content.ToString() == I4Framework.Func.GetResource("RealtimeFund.cbMode.k02", null).ToString())
                {
                    btnQuery.Visibility = Visibility.Visible;
                    viewModel._Mode = (int)ViewModels.MarginDataType.Query;
                    if (viewModel._IsSetServiceEvents) viewModel.UnSetServiceEvents();
                    viewModel.SearchRealtimeFund(null);
                }
                else
                {
                    // Any other choice means real-time mode: the button is hidden, and the live
                    // service events are reattached if they were removed.
                    btnQuery.Visibility = Visibility.Hidden;
                    viewModel._Mode = (int)ViewModels.MarginDataType.RealTime;
                    if (!viewModel._IsSetServiceEvents) viewModel.SetServiceEvents();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Manual search for query mode; the button is hidden in real-time mode.
        /// </summary>
        private void btnQuery_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SearchRealtimeFund(null);
        }

        /// <summary>
        /// 接收FrameWork訊息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="MsgType"></param>
        /// <param name="MsgData"></param>
        /// <param name="Group"></param>
        public void OnFrameworkMessageEx(object sender, I4Framework.Define.MessageType MsgType, object MsgData, object Group)
        {
            // Acts only on the group registered in the constructor; the message type and data are
            // ignored.
            if (Group.ToString() == "RealtimeFundView_ChangeColumnShowHide")
            {
                ChangeGridVisibleByRecord();
            }
        }

        #endregion

        #region 設定
        /// <summary>
        /// The menu Tag is parsed as an integer: 1 opens the column-setting window and other
        /// numbers do nothing. A Tag that does not parse throws, and the exception is logged at
        /// debug level.
        /// </summary>
        private void subitem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var mi = sender as MenuItem;
                int i = int.Parse(mi.Tag.ToString());

                switch (i)
                {
                    case 1://顯示設定視窗
                        ShowSettingWindow();
                        break;

                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                I4Framework.Func.SystemLogger(I4Framework.Define.LogStatus.DEBUG, this, ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }


        private void ShowSettingWindow()
        {
            try
            {
                // ShowDialog is modal and blocks until the window closes. The window receives this
                // view so it can change this view's columns.
                ColumnSettingWindowView columnSettingWindowView = new ColumnSettingWindowView(this);
                columnSettingWindowView.ShowDialog();
            }
            catch (Exception ex)
            {
                commonLogs.Error(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Applies each record in ColumnSettingWindowViewModel.colDatas, a static list, to this
        /// view's columns by name. An empty list changes nothing.
        /// </summary>
        public void ChangeGridVisibleByRecord()
        {
            // 依欄位設定視窗的記錄顯示或隱藏欄位
            foreach (ColumnData row in ColumnSettingWindowViewModel.colDatas)
                ColumnSettingWindowView.SetGridVisible(row.Name, row.Visible, this);
        }

        /// <summary>
        /// Handles only App_MarginIsInteger. The view model's service handlers are detached, the
        /// shown data is cleared, and the handlers are attached again, in that order.
        /// </summary>
        private void OnSetTopic(string strTopic, int lParam, string strParam, object pvParam)
        {
            try
            {
                if (strTopic == "App_MarginIsInteger")
                {
                    viewModel.UnSetServiceEvents();
                    viewModel.ClearShowRealtimeFundData();
                    viewModel.SetServiceEvents();
                    WriteLog(this, "Change App_MarginIsInteger");
                }
            }
            catch (Exception ex)
            {
                commonLogs.Error(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// csName is not used; every message goes to the debug log.
        /// </summary>
        public void WriteLog(object csName, string strContext)
        {
            commonLogs.Debug(strContext);
        }

        /// <summary>
        /// 設定keyin設定模組
        /// </summary>
        private void SetSettingItem()
        {
            // Builds the context menu of column toggles once, while list_menuItem is empty. Each
            // item's Tag serves as the ini key, the setting_ field suffix and the case label in
            // Item_Click, so all three must match when a column is added. An item starts checked
            // only when its flag is "1", which matches the hiding rule in the Loaded handler.
            // StaysOpenOnClick lets the user toggle several columns in one visit.
            if (list_menuItem.Count == 0)
            {
                System.Windows.Controls.MenuItem menuItem = new System.Windows.Controls.MenuItem();
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_Mode == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k02", "模式").ToString();
                menuItem.Tag = "Mode";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_EndingBalance == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k03", "静态权益").ToString();
                menuItem.Tag = "EndingBalance";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_GrossPL == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k04", "平仓盈亏").ToString();
                menuItem.Tag = "GrossPL";
                menuItem.Click += Item_Click;

                // From here on, each item sets FontSize to 13; the first three items keep the
                // default size.
                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_FloatProfitByTrade == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k21", "逐笔浮动盈亏").ToString();
                menuItem.Tag = "FloatProfitByTrade";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_FloatProfitByDate == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k22", "逐日浮动盈亏").ToString();
                menuItem.Tag = "FloatProfitByDate";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_Commissions == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k06", "手续费").ToString();
                menuItem.Tag = "Commissions";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_EstCommission == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.EstCommission", "估算手续费").ToString();
                menuItem.Tag = "EstCommission";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_FrozenCommission == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k07", "冻结手续费").ToString();
                menuItem.Tag = "FrozenCommission";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_OptionPremium == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k08", "权利金收支").ToString();
                menuItem.Tag = "OptionPremium";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_CurrMargin == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k10", "占用保证金").ToString();
                menuItem.Tag = "CurrMargin";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_FrozenMargin == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k11", "冻结权利金").ToString();
                menuItem.Tag = "FrozenMargin";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_Deposit == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k12", "入金金额").ToString();
                menuItem.Tag = "Deposit";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_Withdraw == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k13", "出金金额").ToString();
                menuItem.Tag = "Withdraw";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_ExcessEquity == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k14", "可用资金").ToString();
                menuItem.Tag = "ExcessEquity";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_TotalEquity == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k15", "动态权益").ToString();
                menuItem.Tag = "TotalEquity";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_Risk == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k16", "风险度1(%)").ToString();
                menuItem.Tag = "Risk";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_MarketPremium == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k17", "市值权益").ToString();
                menuItem.Tag = "MarketPremium";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_GrossOptionPL == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k18", "市值盈亏").ToString();
                menuItem.Tag = "GrossOptionPL";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_OptionPremiumCoin == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k19", "期权市值").ToString();
                menuItem.Tag = "OptionPremiumCoin";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_FrozenCash == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k20", "冻结资金").ToString();
                menuItem.Tag = "FrozenCash";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_PnL == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k24", "估算当日盈亏").ToString();
                menuItem.Tag = "PnL";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_TdBSPnL == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k25", "估算日内盈亏").ToString();
                menuItem.Tag = "TdBSPnL";
                menuItem.Click += Item_Click;

                menuItem = new System.Windows.Controls.MenuItem();
                menuItem.FontSize = 13;
                list_menuItem.Add(menuItem);
                menuItem.IsCheckable = true;
                menuItem.StaysOpenOnClick = true;
                if (setting_CurrencyToClient == "1") menuItem.IsChecked = true;
                menuItem.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k23", "币别").ToString();
                menuItem.Tag = "CurrencyToClient";
                menuItem.Click += Item_Click;

                // The new context menu replaces any ContextMenu the grid already had and lists the
                // toggles in the order they were added.
                System.Windows.Controls.ContextMenu contextMenu = new System.Windows.Controls.ContextMenu();
                myDataGrid.ContextMenu = contextMenu;
                foreach (System.Windows.Controls.MenuItem item in list_menuItem)
                {
                    contextMenu.Items.Add(item);
                }
            }
            // Builds the host menu once: a column-setting entry, then the auto-refresh entry with
            // its interval choices.
            if (list_menuItem2.Count == 0)
            {
                // 欄位設定視窗 (subitem_Click, Tag 1)
                MenuItem item_columnSetting = new MenuItem();
                // Tag 1 is the value that subitem_Click sends to ShowSettingWindow.
                item_columnSetting.Header = I4Framework.Func.GetResource("RealtimeFund.Title.k00", "Column Setting").ToString();
                item_columnSetting.Tag = 1;
                item_columnSetting.Click += subitem_Click;
                list_menuItem2.Add(item_columnSetting);

                // Refresh interval in milliseconds, where 0 means disabled. The interval list
                // comes only from the default file, while AutoRefreshTime is layered with the user
                // file winning.
                int defaultRefreshTime = 0;
                string refreshTimeString = defaultRefreshTime.ToString();
                string refreshTimeListString = "3000,5000,10000";
                if (System.IO.File.Exists(user_setting_default_file))
                {
                    // Without the default file, the interval list stays 3000, 5000 and 10000 ms,
                    // and the interval starts at "0".
                    refreshTimeString = TCoreAPI.Util.ReadString("RealtimeFund", "AutoRefreshTime", defaultRefreshTime.ToString(), user_setting_default_file);
                    refreshTimeListString = TCoreAPI.Util.ReadString("RealtimeFund", "AutoRefreshTimeList", "3000,5000,10000", user_setting_default_file);
                }
                if (System.IO.File.Exists(user_setting_file))
                {
                    // The user file value wins when present. Its fallback is the default-file
                    // value, or "0" when there was no default file.
                    refreshTimeString = TCoreAPI.Util.ReadString("RealtimeFund", "AutoRefreshTime", refreshTimeString, user_setting_file);
                }
                int refreshTime = defaultRefreshTime;
                // Text that does not parse as an integer falls back to 0, which turns auto-refresh
                // off.
                if (!int.TryParse(refreshTimeString, out refreshTime)) refreshTime = defaultRefreshTime;
                // Intervals from 1 to 499 ms are raised to 5000 and saved; for example,
                // AutoRefreshTime=200 becomes 5000 in the user file. Otherwise, EnableAutoRefresh
                // of "1" in the user file also sets 5000 and saves it, replacing whatever was
                // read, such as 10000 or 0.
                if (refreshTime > 0 && refreshTime < 500)
                {
                    refreshTime = 5000;
                    TCoreAPI.Util.WriteString("RealtimeFund", "AutoRefreshTime", refreshTime.ToString(), user_setting_file);
                }
                else
                {
                    string isenable = TCoreAPI.Util.ReadString("RealtimeFund", "EnableAutoRefresh", "0", user_setting_file);
                    if (isenable == "1")
                    {
                        refreshTime = 5000;
                        TCoreAPI.Util.WriteString("RealtimeFund", "AutoRefreshTime", refreshTime.ToString(), user_setting_file);
                    }
                }
                // EnableAutoRefresh is written with a null value after the check above, whichever
                // branch ran.
                TCoreAPI.Util.WriteString("RealtimeFund", "EnableAutoRefresh", null, user_setting_file);

                // The view model receives the final interval here; Dispose later sets it to 0.
                viewModel.AutoRefreshTime = refreshTime;

                item_autoRefresh = new MenuItem();
                list_menuItem2.Add(item_autoRefresh);
                // The header's [SEC] placeholder becomes either the disable text or a number of
                // seconds. For example, 5000 gives (decimal)5000/1000 = 5 and 2500 gives 2.5,
                // formatted with the current culture.
                if (refreshTime == 0)
                    item_autoRefresh.Header = I4Framework.Func.GetResource("RealtimeFund.AutoRefresh", "自动更新 ([SEC])").ToString().Replace("[SEC]", I4Framework.Func.GetResource("RealtimeFund.Disable", "不启用").ToString());
                else
                    item_autoRefresh.Header = I4Framework.Func.GetResource("RealtimeFund.AutoRefresh", "自动更新 ([SEC])").ToString().Replace("[SEC]", ((decimal)refreshTime / 1000).ToString() + " " + I4Framework.Func.GetResource("RealtimeFund.Second", "秒").ToString());

                // Entries are split on commas without trimming or checking. Each one becomes a
                // submenu item after the fixed "0" entry.
                List<string> refreshtimelist = refreshTimeListString.Split(',').ToList<string>();
                MenuItem menuItem_none = new MenuItem();
                menuItem_none.StaysOpenOnClick = true;
                menuItem_none.IsCheckable = true;
                menuItem_none.Tag = "0";
                menuItem_none.Header = I4Framework.Func.GetResource("RealtimeFund.Disable", "不启用").ToString();
                // At most one item starts checked: this one for 0, or the list entry whose text
                // equals refreshTime exactly. An interval absent from the list, such as 7000,
                // leaves every item unchecked.
                if (refreshTime == 0) menuItem_none.IsChecked = true;
                item_autoRefresh.Items.Add(menuItem_none);
                menuItem_none.Click += Item_second_Click;

                foreach (string strTime in refreshtimelist)
                {
                    MenuItem menuItem_second = new MenuItem();
                    menuItem_second.StaysOpenOnClick = true;
                    menuItem_second.IsCheckable = true;
                    menuItem_second.Tag = strTime;
                    int time = 0;
                    // An entry that does not parse shows as 0 seconds but keeps its text as Tag;
                    // selecting it sets the interval to 0 in Item_second_Click.
                    int.TryParse(strTime, out time);
                    menuItem_second.Header = ((decimal)time / 1000).ToString() + " " + I4Framework.Func.GetResource("RealtimeFund.Second", "秒").ToString();
                    if (strTime == refreshTime.ToString()) menuItem_second.IsChecked = true;
                    item_autoRefresh.Items.Add(menuItem_second);
                    menuItem_second.Click += Item_second_Click;
                }
            }
            // The host receives list_menuItem2 on every call, including repeated Loaded events,
            // whenever an MDI window has been set.
            if (m_objMDIWindow != null) m_objMDIWindow.SetSettingItem(list_menuItem2);
        }

        /// <summary>
        /// Makes the interval items behave like radio buttons. WPF toggles IsChecked before Click,
        /// so an item found unchecked was already selected and is simply rechecked; setting
        /// IsChecked in code raises no further Click. A newly checked item updates the parent
        /// header, unchecks its siblings, sets the view model interval from its Tag and saves it;
        /// for example, Tag "10000" gives AutoRefreshTime 10000.
        /// </summary>
        private void Item_second_Click(object sender, RoutedEventArgs e)
        {
            var item = sender as MenuItem;
            if (item != null && item.Tag != null)
            {
                if (!item.IsChecked) item.IsChecked = true;
                else
                {
                    // The parent header is built from the clicked item's header text, so the
                    // disable choice shows the disable text and the others show seconds.
                    item_autoRefresh.Header = I4Framework.Func.GetResource("RealtimeFund.AutoRefresh", "自动更新 ([SEC])").ToString().Replace("[SEC]", item.Header.ToString());
                    // Unchecking siblings in code raises no Click, so only this item's handler
                    // runs.
                    foreach (MenuItem mi in item_autoRefresh.Items)
                    {
                        if (mi != item) mi.IsChecked = false;
                    }
                    int refreshTime = 0;
                    int.TryParse(item.Tag.ToString(), out refreshTime);
                    viewModel.AutoRefreshTime = refreshTime;
                    TCoreAPI.Util.WriteString("RealtimeFund", "AutoRefreshTime", refreshTime.ToString(), user_setting_file);
                }
            }
        }

        /// <summary>
        /// WPF has already toggled IsChecked when this runs, so IsChecked holds the new state. The
        /// value is saved to the user ini file first, then the matching static flag and column
        /// visibility follow. A Tag with no matching case is still saved but changes nothing on
        /// screen.
        /// </summary>
        private void Item_Click(object sender, RoutedEventArgs e)
        {
            var item = sender as MenuItem;
            if (item != null && item.Tag != null)
            {
                SaveSetting(item.Tag.ToString(), item.IsChecked);
                // Uses the same "1"/"0" text that SaveSetting writes, so the static flag matches
                // the file.
                string value = item.IsChecked ? "1" : "0";
                switch (item.Tag.ToString())
                {
                    case "Mode":
                        setting_Mode = value;
                        // Checked makes the column Visible and unchecked makes it Hidden, the same
                        // state the Loaded handler gives a flag other than "1".
                        if (item.IsChecked) Mode.Visibility = Visibility.Visible; else Mode.Visibility = Visibility.Hidden;
                        break;
                    case "EndingBalance":
                        setting_EndingBalance = value;
                        if (item.IsChecked) EndingBalance.Visibility = Visibility.Visible; else EndingBalance.Visibility = Visibility.Hidden;
                        break;
                    case "GrossPL":
                        setting_GrossPL = value;
                        if (item.IsChecked) GrossPL.Visibility = Visibility.Visible; else GrossPL.Visibility = Visibility.Hidden;
                        break;
                    case "FloatProfitByTrade":
                        setting_FloatProfitByTrade = value;
                        if (item.IsChecked) FloatProfitByTrade.Visibility = Visibility.Visible; else FloatProfitByTrade.Visibility = Visibility.Hidden;
                        break;
                    case "FloatProfitByDate":
                        setting_FloatProfitByDate = value;
                        if (item.IsChecked) FloatProfitByDate.Visibility = Visibility.Visible; else FloatProfitByDate.Visibility = Visibility.Hidden;
                        break;
                    case "Commissions":
                        setting_Commissions = value;
                        if (item.IsChecked) Commissions.Visibility = Visibility.Visible; else Commissions.Visibility = Visibility.Hidden;
                        break;
                    case "EstCommission":
                        setting_EstCommission = value;
                        if (item.IsChecked) EstCommission.Visibility = Visibility.Visible; else EstCommission.Visibility = Visibility.Hidden;
                        break;
                    case "FrozenCommission":
                        setting_FrozenCommission = value;
                        if (item.IsChecked) FrozenCommission.Visibility = Visibility.Visible; else FrozenCommission.Visibility = Visibility.Hidden;
                        break;
                    case "OptionPremium":
                        setting_OptionPremium = value;
                        if (item.IsChecked) OptionPremium.Visibility = Visibility.Visible; else OptionPremium.Visibility = Visibility.Hidden;
                        break;
                    case "CurrMargin":
                        setting_CurrMargin = value;
                        if (item.IsChecked) CurrMargin.Visibility = Visibility.Visible; else CurrMargin.Visibility = Visibility.Hidden;
                        break;
                    case "FrozenMargin":
                        setting_FrozenMargin = value;
                        if (item.IsChecked) FrozenMargin.Visibility = Visibility.Visible; else FrozenMargin.Visibility = Visibility.Hidden;
                        break;
                    case "Deposit":
                        setting_Deposit = value;
                        if (item.IsChecked) Deposit.Visibility = Visibility.Visible; else Deposit.Visibility = Visibility.Hidden;
                        break;
                    case "Withdraw":
                        setting_Withdraw = value;
                        if (item.IsChecked) Withdraw.Visibility = Visibility.Visible; else Withdraw.Visibility = Visibility.Hidden;
                        break;
                    case "ExcessEquity":
                        setting_ExcessEquity = value;
                        if (item.IsChecked) ExcessEquity.Visibility = Visibility.Visible; else ExcessEquity.Visibility = Visibility.Hidden;
                        break;
                    case "TotalEquity":
                        setting_TotalEquity = value;
                        if (item.IsChecked) TotalEquity.Visibility = Visibility.Visible; else TotalEquity.Visibility = Visibility.Hidden;
                        break;
                    case "Risk":
                        setting_Risk = value;
                        if (item.IsChecked) Risk.Visibility = Visibility.Visible; else Risk.Visibility = Visibility.Hidden;
                        break;
                    case "MarketPremium":
                        setting_MarketPremium = value;
                        if (item.IsChecked) MarketPremium.Visibility = Visibility.Visible; else MarketPremium.Visibility = Visibility.Hidden;
                        break;
                    case "GrossOptionPL":
                        setting_GrossOptionPL = value;
                        if (item.IsChecked) GrossOptionPL.Visibility = Visibility.Visible; else GrossOptionPL.Visibility = Visibility.Hidden;
                        break;
                    case "OptionPremiumCoin":
                        setting_OptionPremiumCoin = value;
                        if (item.IsChecked) OptionPremiumCoin.Visibility = Visibility.Visible; else OptionPremiumCoin.Visibility = Visibility.Hidden;
                        break;
                    case "FrozenCash":
                        setting_FrozenCash = value;
                        if (item.IsChecked) FrozenCash.Visibility = Visibility.Visible; else FrozenCash.Visibility = Visibility.Hidden;
                        break;
                    case "PnL":
                        setting_PnL = value;
                        if (item.IsChecked) PnL.Visibility = Visibility.Visible; else PnL.Visibility = Visibility.Hidden;
                        break;
                    case "TdBSPnL":
                        setting_TdBSPnL = value;
                        if (item.IsChecked) TdBSPnL.Visibility = Visibility.Visible; else TdBSPnL.Visibility = Visibility.Hidden;
                        break;
                    case "CurrencyToClient":
                        setting_CurrencyToClient = value;
                        if (item.IsChecked) CurrencyToClient.Visibility = Visibility.Visible; else CurrencyToClient.Visibility = Visibility.Hidden;
                        break;
                }
            }

        }

        /// <summary>
        /// 儲存設定
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private void SaveSetting(string key, bool value)
        {
            // Writes only to the user file under the RealtimeFund section, so the next constructor
            // reads this value last and it overrides the default file.
            TCoreAPI.Util.WriteString(user_setting_section, key, value ? "1" : "0", user_setting_file);

        }
        #endregion

    }
}
