/*
 * Holds one static ColumnData collection shared by every instance and by all code in the process;
 * the constructor does no setup.
 */
using I4Framework;
using Prism.Mvvm;
using System.Collections.ObjectModel;
using TCoreAPI;

namespace RealtimeFund.ViewModels
{
    public class ColumnSettingWindowViewModel : BindableBase
    {
        public ColumnSettingWindowViewModel()
        {
        }

        //系統欄位
        public static ObservableCollection<ColumnData> colDatas = new ObservableCollection<ColumnData>();  
    }
}
