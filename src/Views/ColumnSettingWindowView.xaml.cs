/*
 * Code-behind for a dialog that lets the user show or hide the columns of a RealtimeFundView. On
 * load it refills the shared static column collection from the view's static setting strings, with
 * one row per column. Ticking a row's check box saves the choice to the user settings file,
 * updates the matching element and static setting on the parent view, ticks the matching menu item
 * and sends a message to the main window. The static SetGridVisible only updates the element, and
 * it finds columns by their localized title. Each handler logs its errors instead of throwing
 * them.
 */
using System;
using I4Framework.Define;
using Puzzle.Interfaces.Infrastructure;
using RealtimeFund.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RealtimeFund.Views
{
    public partial class ColumnSettingWindowView : Window
    {
        /// <summary>
        /// Captured once, when the type is first used. RealtimeFundModule.OnInitialized must
        /// therefore have run before any of these windows is created, otherwise this field stays
        /// null for the rest of the process.
        /// </summary>
        private static readonly ICommonLogs commonLogs = RealtimeFundModule.CommonLogs;
        /// <summary>
        /// The fund view whose columns this dialog edits. When it is null, ReloadColumns leaves the
        /// list empty and check box clicks do nothing.
        /// </summary>
        public RealtimeFundView parent = null;

        public ColumnSettingWindowView(RealtimeFundView p)
        {
            InitializeComponent();
            parent = p;
            // Making the hosting window the owner keeps this dialog above it, and the dialog
            // closes when that window closes.
            this.Owner = Window.GetWindow(p);
            this.Icon = Application.Current.MainWindow.Icon;
            // The grid shows the static collection that every instance of this dialog shares, so
            // two open dialogs show the same rows. The rows themselves are added later, by the
            // Loaded handler.
            myDataGrid.ItemsSource = ColumnSettingWindowViewModel.colDatas;
            this.Loaded += new System.Windows.RoutedEventHandler(ColumnSettingWindow_Loaded);
            // The dark style is applied only when the application property equals exactly Dark.
            // Any other value, including the empty default, keeps the normal style.
            string appExtendedResources = I4Framework.Func.GetAppCommonProperty("AppExtendedResources", "").ToString();
            if (appExtendedResources == "Dark")
            {
                this.Style = I4Framework.Func.GetResource("BlackWindow", null) as Style;

            }
        }

        /// <summary>
        /// Rebuilds the rows every time the window loads, so they reflect the current static
        /// settings and not a state left by an earlier dialog.
        /// </summary>
        private void ColumnSettingWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ReloadColumns();
        }

        /// <summary>
        /// Replaces the contents of the shared collection with twenty rows in a fixed order. Each
        /// row takes the localized title as its Name and is checked only when the view's static
        /// setting is exactly the string 1. Its Key is the name used in the settings file and in
        /// the switch in CheckBox_Click.
        /// </summary>
        public void ReloadColumns()
        {
            try
            {
                // Cleared even when parent is null, so a dialog without a parent shows an empty
                // list.
                ColumnSettingWindowViewModel.colDatas.Clear();

                if (parent != null)
                {
                    // Example: when setting_Mode is 1, the Mode row starts checked; when it is 0,
                    // empty or null, the row starts unchecked.
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k02", "").ToString(), RealtimeFundView.setting_Mode == "1", "Mode"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k03", "").ToString(), RealtimeFundView.setting_EndingBalance == "1", "EndingBalance"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k04", "").ToString(), RealtimeFundView.setting_GrossPL == "1", "GrossPL"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k21", "").ToString(), RealtimeFundView.setting_FloatProfitByTrade == "1", "FloatProfitByTrade"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k22", "").ToString(), RealtimeFundView.setting_FloatProfitByDate == "1", "FloatProfitByDate"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k06", "").ToString(), RealtimeFundView.setting_Commissions == "1", "Commissions"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.EstCommission", "").ToString(), RealtimeFundView.setting_EstCommission == "1", "EstCommission"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k07", "").ToString(), RealtimeFundView.setting_FrozenCommission == "1", "FrozenCommission"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k08", "").ToString(), RealtimeFundView.setting_OptionPremium == "1", "OptionPremium"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k10", "").ToString(), RealtimeFundView.setting_CurrMargin == "1", "CurrMargin"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k11", "").ToString(), RealtimeFundView.setting_FrozenMargin == "1", "FrozenMargin"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k12", "").ToString(), RealtimeFundView.setting_Deposit == "1", "Deposit"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k13", "").ToString(), RealtimeFundView.setting_Withdraw == "1", "Withdraw"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k14", "").ToString(), RealtimeFundView.setting_ExcessEquity == "1", "ExcessEquity"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k15", "").ToString(), RealtimeFundView.setting_TotalEquity == "1", "TotalEquity"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k16", "").ToString(), RealtimeFundView.setting_Risk == "1", "Risk"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k17", "").ToString(), RealtimeFundView.setting_MarketPremium == "1", "MarketPremium"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k18", "").ToString(), RealtimeFundView.setting_GrossOptionPL == "1", "GrossOptionPL"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k19", "").ToString(), RealtimeFundView.setting_OptionPremiumCoin == "1", "OptionPremiumCoin"));
                    ColumnSettingWindowViewModel.colDatas.Add(new ColumnData(I4Framework.Func.GetResource("RealtimeFund.Title.k20", "").ToString(), RealtimeFundView.setting_FrozenCash == "1", "FrozenCash"));
                }
            }
            catch (Exception ex)
            {
                // A failure partway leaves the collection holding only the rows added before it;
                // the error is logged, not shown.
                commonLogs.Error(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Handles a grid check box. Its Tag holds the row's display title, which is compared with
        /// Name, so every row sharing that title is updated, because the loop does not stop at a
        /// match. For each matching row it stores the new state, writes 1 or 0 under the row's Key
        /// to the user settings file, and applies the state to the parent view and its menu. It
        /// then sends one message naming the title.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (parent != null)
                {
                    CheckBox cbox = sender as CheckBox;
                    // The check box Tag must hold the row's title. Without a Tag this line throws,
                    // and the click is only logged.
                    string name = cbox.Tag.ToString();
                    foreach (ColumnData row in ColumnSettingWindowViewModel.colDatas)
                    {
                        if (row.Name == name)
                        {
                            // An unchecked or indeterminate state counts as hidden.
                            row.Visible = cbox.IsChecked == true;
                            // Written before the view is changed, so the file keeps the choice
                            // even if a later step throws.
                            TCoreAPI.Util.WriteString(RealtimeFundView.user_setting_section, row.Key, row.Visible ? "1" : "0", RealtimeFundView.user_setting_file, "utf-8");
                            // Every case follows the same pattern. It shows or collapses the
                            // parent element named after the key and keeps the matching static
                            // setting string in step, so a later ReloadColumns shows the same
                            // state. A key not listed here changes nothing on the view.
                            switch (row.Key)
                            {
                                case "Mode":
                                    parent.Mode.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_Mode = row.Visible ? "1" : "0";
                                    break;
                                case "EndingBalance":
                                    parent.EndingBalance.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_EndingBalance = row.Visible ? "1" : "0";
                                    break;
                                case "GrossPL":
                                    parent.GrossPL.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_GrossPL = row.Visible ? "1" : "0";
                                    break;
                                case "FloatProfitByTrade":
                                    parent.FloatProfitByTrade.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_FloatProfitByTrade = row.Visible ? "1" : "0";
                                    break;
                                case "FloatProfitByDate":
                                    parent.FloatProfitByDate.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_FloatProfitByDate = row.Visible ? "1" : "0";
                                    break;
                                case "Commissions":
                                    parent.Commissions.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_Commissions = row.Visible ? "1" : "0";
                                    break;
                                case "EstCommission":
                                    parent.EstCommission.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_EstCommission = row.Visible ? "1" : "0";
                                    break;
                                case "FrozenCommission":
                                    parent.FrozenCommission.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_FrozenCommission = row.Visible ? "1" : "0";
                                    break;
                                case "OptionPremium":
                                    parent.OptionPremium.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_OptionPremium = row.Visible ? "1" : "0";
                                    break;
                                case "CurrMargin":
                                    parent.CurrMargin.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_CurrMargin = row.Visible ? "1" : "0";
                                    break;
                                case "FrozenMargin":
                                    parent.FrozenMargin.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_FrozenMargin = row.Visible ? "1" : "0";
                                    break;
                                case "Deposit":
                                    parent.Deposit.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_Deposit = row.Visible ? "1" : "0";
                                    break;
                                case "Withdraw":
                                    parent.Withdraw.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_Withdraw = row.Visible ? "1" : "0";
                                    break;
                                case "ExcessEquity":
                                    parent.ExcessEquity.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_ExcessEquity = row.Visible ? "1" : "0";
                                    break;
                                case "TotalEquity":
                                    parent.TotalEquity.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_TotalEquity = row.Visible ? "1" : "0";
                                    break;
                                case "Risk":
                                    parent.Risk.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_Risk = row.Visible ? "1" : "0";
                                    break;
                                case "MarketPremium":
                                    parent.MarketPremium.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_MarketPremium = row.Visible ? "1" : "0";
                                    break;
                                case "GrossOptionPL":
                                    parent.GrossOptionPL.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_GrossOptionPL = row.Visible ? "1" : "0";
                                    break;
                                case "OptionPremiumCoin":
                                    parent.OptionPremiumCoin.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_OptionPremiumCoin = row.Visible ? "1" : "0";
                                    break;
                                case "FrozenCash":
                                    parent.FrozenCash.Visibility = row.Visible ? Visibility.Visible : Visibility.Collapsed;
                                    RealtimeFundView.setting_FrozenCash = row.Visible ? "1" : "0";
                                    break;
                            }
                            // 同时更新窗口的菜单
                            foreach (MenuItem mi in parent.list_menuItem)
                            {
                                // Menu items carry the column key in their Tag, while the grid
                                // check boxes carry the title. Only the first matching item is
                                // changed.
                                if (mi.Tag.ToString() == row.Key)
                                {
                                    mi.IsChecked = cbox.IsChecked.Value;
                                    break;
                                }
                            }
                        }
                    }
                    // Sent once per click even when no row matched, and it carries the title
                    // rather than the key. Example: for a title T the text is
                    // RealtimeFund_ChangeColumnShowHide -T.
                    I4Framework.Func.SendMessage(this, MessageType.ToMain, null, "RealtimeFund_ChangeColumnShowHide -" + name);
                }
            }
            catch (Exception ex)
            {
                commonLogs.Error(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Hooks up the close button and title bar that the window's template supplies. When the
        /// template has no such parts, the casts give null and nothing is attached, so the window
        /// keeps its standard chrome behaviour.
        /// </summary>
        public override void OnApplyTemplate()
        {
            try
            {
                var btnClose = this.GetTemplateChild("PART_Close") as Button;
                if (btnClose != null)
                    btnClose.Click += btn_close_Click;

                var bdrTitleBar = this.GetTemplateChild("PART_TITLEBAR") as Border;
                if (bdrTitleBar != null)
                    bdrTitleBar.MouseLeftButtonDown += new MouseButtonEventHandler(bdr_MouseLeftButtonDown);
            }
            catch (Exception ex)
            {
                commonLogs.Error(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
        
        /// <summary>
        /// Lets the template's title bar move the window. DragMove must run while the left mouse
        /// button is down, and this handler runs only on that event.
        /// </summary>
        private void bdr_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Closing needs no save step, because each click has already saved its own choice.
        /// </summary>
        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Shows or hides one column of the given view, found by its localized title rather than
        /// its key. Each resource title is compared in turn, with the listed text as its fallback,
        /// and the first equal title wins. A name that matches none of them leaves the view
        /// unchanged. Unlike CheckBox_Click, this method does not save the choice, update the
        /// static settings or tick the menu.
        /// </summary>
        public static void SetGridVisible(string name, bool bVisibility,RealtimeFundView realtimeFundView)
        {
            // Collapsed rather than Hidden, so a hidden column also gives up its layout space.
            Visibility v = bVisibility ? Visibility.Visible : Visibility.Collapsed;
            // 设置主界面字段显示隐藏
            if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k03", "静态权益").ToString())
                realtimeFundView.EndingBalance.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k04", "平仓盈亏").ToString())
                realtimeFundView.GrossPL.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k21", "逐笔浮动盈亏").ToString())
                realtimeFundView.FloatProfitByTrade.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k22", "逐日浮动盈亏").ToString())
                realtimeFundView.FloatProfitByDate.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k06", "手续费").ToString())
                realtimeFundView.Commissions.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.EstCommission", "估算手续费").ToString())
                realtimeFundView.EstCommission.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k07", "冻结手续费").ToString())
                realtimeFundView.FrozenCommission.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k08", "权利金收支").ToString())
                realtimeFundView.OptionPremium.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k10", "占用保证金").ToString())
                realtimeFundView.CurrMargin.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k11", "冻结保证金").ToString())
                realtimeFundView.FrozenMargin.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k12", "入金金额").ToString())
                realtimeFundView.Deposit.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k13", "出金金额").ToString())
                realtimeFundView.Withdraw.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k14", "可用资金").ToString())
                realtimeFundView.ExcessEquity.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k15", "动态权益").ToString())
                realtimeFundView.TotalEquity.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k16", "风险度1(%)").ToString())
                realtimeFundView.Risk.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k17", "市值权益").ToString())
                realtimeFundView.MarketPremium.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k18", "市值盈亏").ToString())
                realtimeFundView.GrossOptionPL.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k19", "期权市值").ToString())
                realtimeFundView.OptionPremiumCoin.Visibility = v;
            else if (name == I4Framework.Func.GetResource("RealtimeFund.Title.k20", "冻结资金").ToString())
                realtimeFundView.FrozenCash.Visibility = v;
        }
    }
}
