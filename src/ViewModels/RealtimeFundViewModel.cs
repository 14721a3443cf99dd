/*
 * Drives the account fund screen. It keeps the account and currency pickers, turns each
 * BalanceMargin into the formatted strings, arrows and brushes that the view binds to, and saves
 * the chosen currency per account. Pushed OnBalanceMargin events, one-off QueryMargin calls and a
 * thread-pool timer set by AutoRefreshTime all end in ShowRealtimeFundData. Queries and the filter
 * on pushed data use _BrokerID and _AccountId, which only ChangeTradingAccount sets, so it must
 * run after SelectAccountIndex changes and before a query. The currency list grows on the
 * dispatcher thread from the currencies the data carries.
 */
using RealtimeFund.Views;
using Puzzle.Interfaces.Infrastructure;
using Puzzle.Predefine.Domains.Services.Order;
using Puzzle.Predefine.Enums.Services;
using Puzzle.Predefine.Interfaces.Services;
using Puzzle.Predefine.Interfaces.Services.Order;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media;
using I4Framework;
using System.Diagnostics;
using System.Windows.Threading;
using System.Threading;
using TCoreAPI;

namespace RealtimeFund.ViewModels
{
    /// <summary>
    /// Every figure is held as a string so that unparsable values can be shown as received, and "-"
    /// marks an empty figure.
    /// </summary>
    public class RealtimeFundViewModel : BindableBase
    {
        /// <summary>
        /// Read once from RealtimeFundModule when this type is first used, so the module's
        /// CommonLogs must already be set by then.
        /// </summary>
        private static readonly ICommonLogs commonLogs = RealtimeFundModule.CommonLogs;

        /// <summary>
        /// Used only for its Dispatcher; ShowRealtimeFundData dereferences it with no null check,
        /// so it must be assigned before any margin data is shown.
        /// </summary>
        public RealtimeFundView view = null;
        /// <summary>
        /// Integer value of this namespace's MarginDataType (RealTime is 0); pushed margins whose
        /// type casts to a different integer are dropped in OnBalanceMargin.
        /// </summary>
        public int _Mode = (int)MarginDataType.RealTime;
        /// <summary>
        /// Together with _AccountId, names the account that queries target and that pushed data
        /// must match; GetRealtimeFundData sends nothing while either one is empty.
        /// </summary>
        public string _BrokerID = "";
        public string _AccountId = "";
        /// <summary>
        /// True while OnBalanceMargin is attached; UnSetServiceEvents is called only when this is
        /// set.
        /// </summary>
        public bool _IsSetServiceEvents = false;
        private IOrderService _orderServices = null;
        private IGobalSetting _gobalSetting = null;

        /// <summary>
        /// Settlement-currency choices. Each item's Tag holds the currency code and its Content
        /// holds the display text; ShowRealtimeFundData adds to it.
        /// </summary>
        private ObservableCollection<ComboBoxItem> _listCurrencyToClient = new ObservableCollection<ComboBoxItem>();
        /// <summary>
        /// -1 means no account is selected.
        /// </summary>
        private int _selectAccountIndex = -1;
        private int _selectCurrencyToClientIndex = -1;
        /// <summary>
        /// Polling period in milliseconds, passed straight to the timer; zero or less means no
        /// polling.
        /// </summary>
        private int _AutoRefreshTime = 0;

        #region 繫結欄位
        /// <summary>
        /// Each item's Tag is a TradingAccount and its Content is the account's DisplayName;
        /// OnAccountUpdate replaces the whole collection.
        /// </summary>
        private ObservableCollection<ComboBoxItem> _listAccount;            //帳號下拉清單
        public ObservableCollection<ComboBoxItem> ListAccount
        {
            get
            {
                return _listAccount;
            }
            set
            {
                if (_listAccount == value) return;
                SetProperty(ref _listAccount, value);
            }
        }

        /// <summary>
        /// Resolved from the selected combo item's Tag; null when no account is selected.
        /// </summary>
        private TradingAccount _SelectTradingAccount;       //選取的交易帳號
        public TradingAccount SelectTradingAccount
        {
            get
            {
                return _SelectTradingAccount;
            }
            set
            {
                if (_SelectTradingAccount == value) return;
                SetProperty(ref _SelectTradingAccount, value);
            }
        }

        /// <summary>
        /// Setting this resolves the account and then reloads the currency saved for it, so each
        /// account reopens with its last currency. It does not change _BrokerID or _AccountId.
        /// </summary>
        public int SelectAccountIndex
        {
            get
            {
                return _selectAccountIndex;
            }
            set
            {
                if (_selectAccountIndex == value) return;
                SetProperty(ref _selectAccountIndex, value);

                //選取的交易帳號
                if (SelectAccountIndex >= 0) {
                    // Assumes the index lies within ListAccount; an out-of-range value throws
                    // here.
                    ComboBoxItem cbi = ListAccount[SelectAccountIndex];
                    SelectTradingAccount = cbi.Tag as TradingAccount;
                }
                else {
                    SelectTradingAccount = null;
                }

                // Cleared first so that a new account never inherits the previous account's
                // currency. The lookup below passes null as its fallback.
                SelectCurrencyToClient = null;
                if (SelectTradingAccount != null) {
                    // The key is BrokerId and AccountId joined by a dash, for example broker B1
                    // and account 123 give "B1-123". SelectCurrencyToClientIndex writes under the
                    // same key.
                    SelectCurrencyToClient = Util.ReadString(RealtimeFundView.user_setting_section, SelectTradingAccount.BrokerId + "-" + SelectTradingAccount.AccountId, null, RealtimeFundView.user_setting_file, "utf-8", 1024);
                }
            }
        }

        //幣別清單
        public ObservableCollection<ComboBoxItem> ListCurrencyToClient
        {
            get
            {
                return _listCurrencyToClient;
            }
            set
            {
                if (_listCurrencyToClient == value) return;
                SetProperty(ref _listCurrencyToClient, value);
            }
        }
        /// <summary>
        /// Holds the currency code (a combo Tag), not the display text. Null or empty means no
        /// filter, so ShowRealtimeFundData then shows every currency.
        /// </summary>
        private string _SelectCurrencyToClient;
        public string SelectCurrencyToClient { //帳號
            get
            {
                return _SelectCurrencyToClient;
            }
            set
            {
                if (_SelectCurrencyToClient == value) return;
                SetProperty(ref _SelectCurrencyToClient, value);
            }
        }
        /// <summary>
        /// Setting this resolves the code and saves it for the current account. With -1, it falls
        /// back to the saved code instead of staying empty.
        /// </summary>
        public int SelectCurrencyToClientIndex
        {
            get
            {
                return _selectCurrencyToClientIndex;
            }
            set
            {
                if (_selectCurrencyToClientIndex == value) return;
                SetProperty(ref _selectCurrencyToClientIndex, value);

                //選取的幣別
                if (SelectCurrencyToClientIndex >= 0) {
                    // The Tag must be non-null; its ToString gives the code that is compared and
                    // saved everywhere else.
                    ComboBoxItem cbi = ListCurrencyToClient[SelectCurrencyToClientIndex];
                    SelectCurrencyToClient = cbi.Tag.ToString();
                }
                else {
                    // Clearing does not erase the saved value. The steps below write only a
                    // non-null code and, when an account is selected, read the saved code back, so
                    // an account saved as USD shows USD again.
                    SelectCurrencyToClient = null;
                }

                //出入金幣別記錄到ini設定檔中
                if (SelectTradingAccount != null && SelectCurrencyToClient != null)
                    Util.WriteString(RealtimeFundView.user_setting_section, SelectTradingAccount.BrokerId + "-" + SelectTradingAccount.AccountId, SelectCurrencyToClient, RealtimeFundView.user_setting_file, "utf-8");

                //交易帳號切換時 (SelectCurrencyToClient等於空)
                if (SelectCurrencyToClient == null && SelectTradingAccount != null)
                    SelectCurrencyToClient = Util.ReadString(RealtimeFundView.user_setting_section, SelectTradingAccount.BrokerId + "-" + SelectTradingAccount.AccountId, null, RealtimeFundView.user_setting_file, "utf-8", 1024);
            }
        }

        private string _strEndingBalance;
        /// <summary>
        /// Display strings, one per BalanceMargin field. ShowRealtimeFundData sets them on
        /// whichever thread delivered the data, and ClearShowRealtimeFundData resets them to "-".
        /// </summary>
        public string strEndingBalance
        {
            get
            {
                return _strEndingBalance;
            }
            set
            {
                SetProperty(ref _strEndingBalance, value);
            }
        }

        private string _strGrossPL;
        public string strGrossPL
        {
            get
            {
                return _strGrossPL;
            }
            set
            {
                SetProperty(ref _strGrossPL, value);
            }
        }

        private string _strFloatProfitByTrade;
        public string strFloatProfitByTrade
        {
            get
            {
                return _strFloatProfitByTrade;
            }
            set
            {
                SetProperty(ref _strFloatProfitByTrade, value);
            }
        }

        private string _strFloatProfitByDate;
        public string strFloatProfitByDate
        {
            get
            {
                return _strFloatProfitByDate;
            }
            set
            {
                SetProperty(ref _strFloatProfitByDate, value);
            }
        }

        private string _strCommissions;
        public string strCommissions
        {
            get
            {
                return _strCommissions;
            }
            set
            {
                SetProperty(ref _strCommissions, value);
            }
        }

        private string _strEstCommission;
        public string strEstCommission
        {
            get
            {
                return _strEstCommission;
            }
            set
            {
                SetProperty(ref _strEstCommission, value);
            }
        }

        private string _strFrozenCommission;
        public string strFrozenCommission
        {
            get
            {
                return _strFrozenCommission;
            }
            set
            {
                SetProperty(ref _strFrozenCommission, value);
            }
        }

        private string _strOptionPremium;
        public string strOptionPremium
        {
            get
            {
                return _strOptionPremium;
            }
            set
            {
                SetProperty(ref _strOptionPremium, value);
            }
        }

        private string _strCurrMargin;
        public string strCurrMargin
        {
            get
            {
                return _strCurrMargin;
            }
            set
            {
                SetProperty(ref _strCurrMargin, value);
            }
        }

        private string _strFrozenMargin;
        public string strFrozenMargin
        {
            get
            {
                return _strFrozenMargin;
            }
            set
            {
                SetProperty(ref _strFrozenMargin, value);
            }
        }

        private string _strDeposit;
        public string strDeposit
        {
            get
            {
                return _strDeposit;
            }
            set
            {
                SetProperty(ref _strDeposit, value);
            }
        }

        private string _strWithdraw;
        public string strWithdraw
        {
            get
            {
                return _strWithdraw;
            }
            set
            {
                SetProperty(ref _strWithdraw, value);
            }
        }

        private string _strExcessEquity;
        public string strExcessEquity
        {
            get
            {
                return _strExcessEquity;
            }
            set
            {
                SetProperty(ref _strExcessEquity, value);
            }
        }

        private string _strTotalEquity;
        public string strTotalEquity
        {
            get
            {
                return _strTotalEquity;
            }
            set
            {
                SetProperty(ref _strTotalEquity, value);
            }
        }

        private string _strRisk;
        public string strRisk
        {
            get
            {
                return _strRisk;
            }
            set
            {
                SetProperty(ref _strRisk, value);
            }
        }

        private string _strMarketPremium;
        public string strMarketPremium
        {
            get
            {
                return _strMarketPremium;
            }
            set
            {
                SetProperty(ref _strMarketPremium, value);
            }
        }

        private string _strGrossOptionPL;
        public string strGrossOptionPL
        {
            get
            {
                return _strGrossOptionPL;
            }
            set
            {
                SetProperty(ref _strGrossOptionPL, value);
            }
        }

        private string _strOptionPremiumCoin;
        public string strOptionPremiumCoin
        {
            get
            {
                return _strOptionPremiumCoin;
            }
            set
            {
                SetProperty(ref _strOptionPremiumCoin, value);
            }
        }

        private string _strFrozenCash;
        public string strFrozenCash
        {
            get
            {
                return _strFrozenCash;
            }
            set
            {
                SetProperty(ref _strFrozenCash, value);
            }
        }

        private string _strCurrencyToClient;
        public string strCurrencyToClient
        {
            get
            {
                return _strCurrencyToClient;
            }
            set
            {
                SetProperty(ref _strCurrencyToClient, value);
            }
        }

        private string _strPnL;
        public string strPnL
        {
            get
            {
                return _strPnL;
            }
            set
            {
                SetProperty(ref _strPnL, value);
            }
        }

        private string _strTdBSPnL;
        public string strTdBSPnL
        {
            get
            {
                return _strTdBSPnL;
            }
            set
            {
                SetProperty(ref _strTdBSPnL, value);
            }
        }

        /// <summary>
        /// Each signed figure has an up-arrow visibility, a down-arrow visibility and a foreground
        /// brush: a nonzero value shows exactly one arrow, and zero shows none.
        /// </summary>
        private Visibility _vbShowFloatProfitByTradeUpPath;
        public Visibility vbShowFloatProfitByTradeUpPath
        {
            get
            {
                return _vbShowFloatProfitByTradeUpPath;
            }
            set
            {
                SetProperty(ref _vbShowFloatProfitByTradeUpPath, value);
            }
        }

        private Visibility _vbShowFloatProfitByTradeDownPath;
        public Visibility vbShowFloatProfitByTradeDownPath
        {
            get
            {
                return _vbShowFloatProfitByTradeDownPath;
            }
            set
            {
                SetProperty(ref _vbShowFloatProfitByTradeDownPath, value);
            }
        }

        private Brush _bsFloatProfitByTradeFGColor;
        public Brush bsFloatProfitByTradeFGColor
        {
            get
            {
                return _bsFloatProfitByTradeFGColor;
            }
            set
            {
                SetProperty(ref _bsFloatProfitByTradeFGColor, value);
            }
        }

        private Visibility _vbShowFloatProfitByDateUpPath;
        public Visibility vbShowFloatProfitByDateUpPath
        {
            get
            {
                return _vbShowFloatProfitByDateUpPath;
            }
            set
            {
                SetProperty(ref _vbShowFloatProfitByDateUpPath, value);
            }
        }

        private Visibility _vbShowFloatProfitByDateDownPath;
        public Visibility vbShowFloatProfitByDateDownPath
        {
            get
            {
                return _vbShowFloatProfitByDateDownPath;
            }
            set
            {
                SetProperty(ref _vbShowFloatProfitByDateDownPath, value);
            }
        }

        private Brush _bsFloatProfitByDateFGColor;
        public Brush bsFloatProfitByDateFGColor
        {
            get
            {
                return _bsFloatProfitByDateFGColor;
            }
            set
            {
                SetProperty(ref _bsFloatProfitByDateFGColor, value);
            }
        }

        private Visibility _vbShowTotalEquityUpPath;
        public Visibility vbShowTotalEquityUpPath
        {
            get
            {
                return _vbShowTotalEquityUpPath;
            }
            set
            {
                SetProperty(ref _vbShowTotalEquityUpPath, value);
            }
        }

        private Visibility _vbShowTotalEquityDownPath;
        public Visibility vbShowTotalEquityDownPath
        {
            get
            {
                return _vbShowTotalEquityDownPath;
            }
            set
            {
                SetProperty(ref _vbShowTotalEquityDownPath, value);
            }
        }

        private Brush _bsTotalEquityFGColor;
        public Brush bsTotalEquityFGColor
        {
            get
            {
                return _bsTotalEquityFGColor;
            }
            set
            {
                SetProperty(ref _bsTotalEquityFGColor, value);
            }
        }

        /// <summary>
        /// Changing this restarts or stops polling at once. Assigning the current value returns
        /// early, so the timer is not rescheduled.
        /// </summary>
        public int AutoRefreshTime
        {
            get
            {
                return _AutoRefreshTime;
            }
            set
            {
                if (_AutoRefreshTime == value) return;
                SetProperty(ref _AutoRefreshTime, value);
                SetAutoRefreshTimer();
            }
        }

        #endregion
        #region 自動輪詢

        /// <summary>
        /// A System.Threading.Timer, so SearchRealtimeFund runs on thread-pool threads rather than
        /// the UI thread.
        /// </summary>
        private Timer queryTimer = null;

        #endregion

        #region 建構子、解構能
        /// <summary>
        /// Does no setup; SetServiceEvents must run before any query, because it fills
        /// _orderServices and _gobalSetting.
        /// </summary>
        public RealtimeFundViewModel()
        {
            
        }
        #endregion

        #region 公開方法
        /// <summary>
        /// Attaches the push handler and requests a snapshot at once, so the screen fills without
        /// waiting for a push. The flag is set only if both steps succeed; a failure is traced and
        /// the flag stays false.
        /// </summary>
        public void SetServiceEvents()
        {
            try
            {
                _orderServices = RealtimeFundModule._orderService;
                _gobalSetting = RealtimeFundModule._gobalSetting;

                RealtimeFundModule._orderService.OnBalanceMargin += OnBalanceMargin;
                GetRealtimeFundData();

                _IsSetServiceEvents = true;
            }
            catch (Exception ex)
            {
                // Errors here and in the other handlers go only to Trace; nothing is shown to the
                // user.
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
        /// <summary>
        /// Detaches only the push handler. Queries already sent still report through
        /// OnQueryCompleted, and the polling timer keeps running.
        /// </summary>
        public void UnSetServiceEvents()
        {
            try
            {
                RealtimeFundModule._orderService.OnBalanceMargin -= OnBalanceMargin;
                _IsSetServiceEvents = false;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        //收到保證金資訊
        private void OnBalanceMargin(BalanceMargin margin, string arg2, bool isLast)
        {
            try {

                // Compares integer values because margin.MarginDataType and _Mode come from
                // different enum types.
                if ((int)margin.MarginDataType != _Mode)
                    return;

                //判斷是否為此交易帳號
                if (_BrokerID != margin.BrokerID || _AccountId != margin.AccountID)
                    return;

                //顯示即時損益資料
                ShowRealtimeFundData(margin);

                //關閉輪詢
                if (margin.MarginDataType == Puzzle.Predefine.Domains.Services.Order.MarginDataType.Query)
                {
                    // A query-type result detaches the push handler, so later pushes stop updating
                    // the screen until SetServiceEvents runs again.
                    if (_IsSetServiceEvents) UnSetServiceEvents();
                }
            }
            catch (Exception ex) {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        //查詢即時損益
        public void SearchRealtimeFund(object state)
        {
            // Its signature matches TimerCallback. Each tick queries whatever _BrokerID and
            // _AccountId hold at that moment, so switching accounts redirects polling without
            // restarting the timer.
            _orderServices.QueryMargin(_BrokerID, _AccountId, "", OnQueryCompleted);
        }
        //查出即時損益
        private void OnQueryCompleted(BalanceMargin margin)
        {
            // Query results skip the type and account checks that pushed data goes through and go
            // straight to display.
            try {        
                //顯示即時損益資料
                ShowRealtimeFundData(margin);
            }
            catch (Exception ex) {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        //設定自動輪詢
        public void SetAutoRefreshTimer()
        {
            try
            {
                commonLogs.Debug(this, "[SetAutoRefreshTimer] AutoRefreshTime=" + AutoRefreshTime.ToString() + " BrokerID=" + _BrokerID + " AccountId=" + _AccountId);                
                // A due time of 0 fires the first query at once; for example, 5000 queries now and
                // then every 5 seconds. An existing timer is rescheduled with Change instead of
                // being recreated.
                if (AutoRefreshTime > 0)
                {
                    if (queryTimer == null)
                        queryTimer = new Timer(new TimerCallback(SearchRealtimeFund), null, 0, AutoRefreshTime);
                    else
                        queryTimer.Change(0, AutoRefreshTime);
                }
                else
                {
                    // Zero or a negative value stops polling and releases the timer, so a later
                    // positive value creates a new one.
                    if (queryTimer != null)
                    {
                        queryTimer.Dispose();
                        queryTimer = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Timer setup errors go to commonLogs rather than to Trace.
                commonLogs.Error(this, ex);
            }
        }

        //顯示即時損益資料
        private void ShowRealtimeFundData(BalanceMargin margin)
        {
            //取妥的貨幣格式
            string strMarginIsIntegerType = "N";
            // The format defaults to N. A setting of "Integer" gives N0 and "N2" gives N2, so
            // under en-US 1234.567 shows as 1,235 with N0 and 1,234.57 with N2 or N. Any other
            // setting, or no setting object yet, keeps N.
            if (_gobalSetting != null) {
                if (_gobalSetting.MarginIsIntegerType.ToString() == "Integer")
                    strMarginIsIntegerType = "N0";
                else if (_gobalSetting.MarginIsIntegerType.ToString() == "N2")
                    strMarginIsIntegerType = "N2";
            }

            //reload幣別下拉清單並選取出入金幣別
            view.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
            {
                // The list is bound to a ComboBox, so it is changed on the UI thread, and
                // BeginInvoke queues that change for later. The currency check further down does
                // not wait for it and sees the selection as it stood before this update. An empty
                // currency code adds nothing.
                if (string.IsNullOrEmpty(margin.CurrencyToClient) == false)
                {
                    // Codes are matched against Tags, so each code appears only once in the list.
                    bool _isExist = false;
                    foreach (ComboBoxItem cbi in ListCurrencyToClient)
                    {
                        if (cbi.Tag.ToString() == margin.CurrencyToClient)
                        {
                            _isExist = true;
                            break;
                        }
                    }

                    if (_isExist == false)
                    {
                        ComboBoxItem cbi = new ComboBoxItem();
                        // For BaseCurrency the text is Func.GetResource for the key
                        // "RealtimeFund.BaseCurrency", followed by the system currency in
                        // parentheses. Any other code is shown as the raw code.
                        if (margin.CurrencyToClient == "BaseCurrency")
                        {
                            cbi.Content = Func.GetResource("RealtimeFund." + margin.CurrencyToClient, margin.CurrencyToClient).ToString() + "(" + margin.CurrencyToSystem + ")";
                        }
                        else
                        {
                            cbi.Content = margin.CurrencyToClient;
                        }
                        cbi.Tag = margin.CurrencyToClient;
                        // BaseCurrency is always inserted first. If no currency was chosen yet, it
                        // is selected, which also saves it when an account is selected.
                        if (margin.CurrencyToClient == "BaseCurrency")
                        {
                            ListCurrencyToClient.Insert(0, cbi);
                            if (string.IsNullOrEmpty(SelectCurrencyToClient)) //之前未選取任何幣別且切換交易帳號時
                                SelectCurrencyToClientIndex = 0;
                        }
                        else
                        {
                            ListCurrencyToClient.Add(cbi);
                        }
                    }
                    
                    // When a code is chosen, the index moves to its item so the ComboBox shows it,
                    // and setting the index saves the code again. If the code is not in the list
                    // yet, the index stays as it was.
                    if (string.IsNullOrEmpty(SelectCurrencyToClient))
                    { }
                    else
                    {
                        if (ListCurrencyToClient.Count > 0)
                        {
                            foreach (ComboBoxItem cbi in ListCurrencyToClient)
                            {
                                if (cbi.Tag.ToString() == SelectCurrencyToClient)
                                {
                                    SelectCurrencyToClientIndex = ListCurrencyToClient.IndexOf(cbi);
                                    break;
                                }
                            }
                        }
                    }
                }
            }));

            //判斷是否為選取的幣別
            if (string.IsNullOrEmpty(SelectCurrencyToClient) == false && SelectCurrencyToClient != margin.CurrencyToClient)
                return;

            //即時顯示
            decimal _val;
            // Only data in the chosen currency reaches this point, or data in any currency when
            // none is chosen. Balance, gross P/L and risk fall back to the raw text when it does
            // not parse; most other fields keep their previous text instead.
            if (decimal.TryParse(margin.EndingBalance, out _val))
                strEndingBalance = _val.ToString(strMarginIsIntegerType);
            else
                strEndingBalance = margin.EndingBalance;

            if (decimal.TryParse(margin.GrossPL, out _val))
                strGrossPL = _val.ToString(strMarginIsIntegerType);
            else
                strGrossPL = margin.GrossPL;

            // The sign picks the arrow and the brush. For example, "-12.5" shows the down arrow
            // with OM_FG_Down and the text -12.50 under N2, while 0 hides both arrows and uses
            // OM_FG_Par. Unparsable input leaves the text, arrows and brush unchanged.
            if (decimal.TryParse(margin.FloatProfitByTrade, out _val)) {
                strFloatProfitByTrade = _val.ToString(strMarginIsIntegerType);
                if (_val == 0) {
                    vbShowFloatProfitByTradeUpPath = Visibility.Collapsed;
                    vbShowFloatProfitByTradeDownPath = Visibility.Collapsed;
                    bsFloatProfitByTradeFGColor = Func.GetResource("OM_FG_Par", null) as SolidColorBrush;
                }
                else if (_val > 0) {                    
                    vbShowFloatProfitByTradeUpPath = Visibility.Visible;
                    vbShowFloatProfitByTradeDownPath = Visibility.Collapsed;
                    bsFloatProfitByTradeFGColor = Func.GetResource("OM_FG_Up", null) as SolidColorBrush;
                }
                else {
                    vbShowFloatProfitByTradeUpPath = Visibility.Collapsed;
                    vbShowFloatProfitByTradeDownPath = Visibility.Visible;
                    bsFloatProfitByTradeFGColor = Func.GetResource("OM_FG_Down", null) as SolidColorBrush;
                }
            }

            // Follows the same sign rule as the per-trade figure, applied to the by-date figure.
            if (decimal.TryParse(margin.FloatProfitByDate, out _val)) {
                strFloatProfitByDate = _val.ToString(strMarginIsIntegerType);
                if (_val == 0) {
                    vbShowFloatProfitByDateUpPath = Visibility.Collapsed;
                    vbShowFloatProfitByDateDownPath = Visibility.Collapsed;
                    bsFloatProfitByDateFGColor = Func.GetResource("OM_FG_Par", null) as SolidColorBrush;
                }
                else if (_val > 0) {
                    vbShowFloatProfitByDateUpPath = Visibility.Visible;
                    vbShowFloatProfitByDateDownPath = Visibility.Collapsed;
                    bsFloatProfitByDateFGColor = Func.GetResource("OM_FG_Up", null) as SolidColorBrush;
                }
                else {
                    vbShowFloatProfitByDateUpPath = Visibility.Collapsed;
                    vbShowFloatProfitByDateDownPath = Visibility.Visible;
                    bsFloatProfitByDateFGColor = Func.GetResource("OM_FG_Down", null) as SolidColorBrush;
                }
            }

            // These fields change only on a successful parse, so a bad value keeps the last number
            // shown, or "-".
            if (decimal.TryParse(margin.Commissions, out _val))
                strCommissions = _val.ToString(strMarginIsIntegerType);

            if (decimal.TryParse(margin.EstCommission, out _val))
                strEstCommission = _val.ToString(strMarginIsIntegerType);

            if (decimal.TryParse(margin.FrozenCommission, out _val))
                strFrozenCommission = _val.ToString(strMarginIsIntegerType);

            if (decimal.TryParse(margin.OptionPremium, out _val))
                strOptionPremium = _val.ToString(strMarginIsIntegerType);

            if (decimal.TryParse(margin.CurrMargin, out _val))
                strCurrMargin = _val.ToString(strMarginIsIntegerType);

            if (decimal.TryParse(margin.FrozenMargin, out _val))
                strFrozenMargin = _val.ToString(strMarginIsIntegerType);

            if (decimal.TryParse(margin.Deposit, out _val))
                strDeposit = _val.ToString(strMarginIsIntegerType);

            if (decimal.TryParse(margin.Withdraw, out _val))
                strWithdraw = _val.ToString(strMarginIsIntegerType);

            if (decimal.TryParse(margin.ExcessEquity, out _val))
                strExcessEquity = _val.ToString(strMarginIsIntegerType);

            // Total equity follows the same sign rule for its arrows and brush.
            if (decimal.TryParse(margin.TotalEquity, out _val)) {
                strTotalEquity = _val.ToString(strMarginIsIntegerType);
                if (_val == 0) {
                    vbShowTotalEquityUpPath = Visibility.Collapsed;
                    vbShowTotalEquityDownPath = Visibility.Collapsed;
                    bsTotalEquityFGColor = Func.GetResource("OM_FG_Par", null) as SolidColorBrush;
                }
                else if (_val > 0) {
                    vbShowTotalEquityUpPath = Visibility.Visible;
                    vbShowTotalEquityDownPath = Visibility.Collapsed;
                    bsTotalEquityFGColor = Func.GetResource("OM_FG_Up", null) as SolidColorBrush;
                }
                else {
                    vbShowTotalEquityUpPath = Visibility.Collapsed;
                    vbShowTotalEquityDownPath = Visibility.Visible;
                    bsTotalEquityFGColor = Func.GetResource("OM_FG_Down", null) as SolidColorBrush;
                }
            }
            
            // Risk is formatted like a money figure, so 0.4567 under N0 shows as 0.
            if (decimal.TryParse(margin.RiskRate, out _val))
                strRisk = _val.ToString(strMarginIsIntegerType);
            else
                strRisk = margin.RiskRate;

            // Option and P/L figures from here on also keep their previous text when parsing
            // fails.
            if (decimal.TryParse(margin.MarketPremium, out _val))
                strMarketPremium = _val.ToString(strMarginIsIntegerType);

            if(decimal.TryParse(margin.GrossOptionPL, out _val))
                strGrossOptionPL = _val.ToString(strMarginIsIntegerType);

            if (decimal.TryParse(margin.OptionPremiumCoin, out _val))
                strOptionPremiumCoin = _val.ToString(strMarginIsIntegerType);

            if (decimal.TryParse(margin.FrozenCash, out _val))
                strFrozenCash = _val.ToString(strMarginIsIntegerType);

            if (decimal.TryParse(margin.PnL, out _val))
                strPnL = _val.ToString(strMarginIsIntegerType);

            if (decimal.TryParse(margin.TdBSPnL, out _val))
                strTdBSPnL = _val.ToString(strMarginIsIntegerType);
        }

        //清除顯示即時損益資料
        public void ClearShowRealtimeFundData()
        {
            // Detaches pushes first so that pushed data stops refilling the cleared fields;
            // polling and queries already sent are not stopped.
            if (_IsSetServiceEvents) UnSetServiceEvents();

            // Every figure shows "-", both arrows are hidden and the brushes are neutral, the same
            // look as a zero value.
            strEndingBalance = "-";
            strGrossPL = "-";
            vbShowFloatProfitByTradeUpPath = Visibility.Collapsed;
            vbShowFloatProfitByTradeDownPath = Visibility.Collapsed;
            bsFloatProfitByTradeFGColor = Func.GetResource("OM_FG_Par", null) as SolidColorBrush;
            strFloatProfitByTrade = "-";
            vbShowFloatProfitByDateUpPath = Visibility.Collapsed;
            vbShowFloatProfitByDateDownPath = Visibility.Collapsed;
            bsFloatProfitByDateFGColor = Func.GetResource("OM_FG_Par", null) as SolidColorBrush;
            strFloatProfitByDate = "-";
            strCommissions = "-";
            strEstCommission = "-";
            strFrozenCommission = "-";
            strOptionPremium = "-";
            strCurrMargin = "-";
            strFrozenMargin = "-";
            strDeposit = "-";
            strWithdraw = "-";
            strExcessEquity = "-";
            strTotalEquity = "-";
            vbShowTotalEquityUpPath = Visibility.Collapsed;
            vbShowTotalEquityDownPath = Visibility.Collapsed;
            bsTotalEquityFGColor = Func.GetResource("OM_FG_Par", null) as SolidColorBrush;
            strRisk = "-";
            strMarketPremium = "-";
            strGrossOptionPL = "-";
            strOptionPremiumCoin = "-";
            strFrozenCash = "-";
            strPnL = "-";
            strTdBSPnL = "-";
        }

        //帳號清單更新時
        public void OnAccountUpdate()
        {
            try
            {
                // Resetting to -1 first makes the later assignment of 0 a real change. The setter
                // then runs and reloads the account and its saved currency even when the index was
                // already 0.
                SelectAccountIndex = -1;

                //更新帳號清單
                ListAccount = new ObservableCollection<ComboBoxItem>();
                // _orderServices must already be set by SetServiceEvents; otherwise this throws,
                // and the error is only traced.
                List<TradingAccount> list = _orderServices.GetTradingAccount();
                foreach (TradingAccount trAccount in list)
                {
                    // Accounts of the AllAccountMgn group are never listed.
                    if (trAccount.AccountGroupType == AccountGroupType.AllAccountMgn) continue;                    
                    string _strAccountID = trAccount.DisplayName; //顯示: 國碼-OP-帳號(幣別)

                    //去除重複的帳號
                    bool _isExist = false;
                    // Duplicates are detected by display text, so the first account with a given
                    // DisplayName wins.
                    foreach (ComboBoxItem cbi in ListAccount)
                    {
                        if (cbi.Content.ToString() == _strAccountID)
                        {
                            _isExist = true;
                            break;
                        }
                    }

                    if (_isExist == false)
                    {
                        ComboBoxItem cbi = new ComboBoxItem();
                        cbi.Tag = trAccount;
                        cbi.Content = _strAccountID;
                        ListAccount.Add(cbi);
                    }
                }

                if (ListAccount.Count > 0)
                {
                    // Selects the first account and then queries. The query goes to _BrokerID and
                    // _AccountId, which still name the earlier account until ChangeTradingAccount
                    // runs.
                    SelectAccountIndex = 0;
                    GetRealtimeFundData();
                }
                else
                {
                    // With no accounts, the selection stays empty and every figure shows "-".
                    SelectAccountIndex = -1;
                    ClearShowRealtimeFundData();
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        //取得即時損益資料
        public void GetRealtimeFundData()
        {
            try
            {
                // Nothing is queried while no account is selected or while the broker or account
                // id is empty.
                if (SelectAccountIndex < 0)
                    return;

                if (_BrokerID.Length > 0 && _AccountId.Length > 0)
                    _orderServices.QueryMargin(_BrokerID, _AccountId, "", OnQueryCompleted);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        //切換交易帳號
        public void ChangeTradingAccount()
        {
            try
            {
                // Requires SelectAccountIndex to lie within ListAccount; -1 throws, the error is
                // traced, and the previous ids stay in place.
                ComboBoxItem cbi = ListAccount[SelectAccountIndex];
                TradingAccount tradingAccount = cbi.Tag as TradingAccount;
                // These ids drive every later query and the check on pushed data;
                // SelectAccountIndex does not set them.
                _AccountId = tradingAccount.AccountId;
                _BrokerID = tradingAccount.BrokerId;
            }
            catch(Exception ex)
            {
                Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        #endregion
    }
}
