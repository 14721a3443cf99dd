/*
 * A bindable row for one optional column, holding its display Name, a Visible flag and a Key that
 * names the stored setting. Each setter returns early when the new value equals the old one, so
 * PropertyChanged fires only on real changes.
 */
using System.ComponentModel;

namespace RealtimeFund
{
    public class ColumnData : INotifyPropertyChanged
    {
        private bool _Visible;
        private string _Name;
        private string _Key;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given property name, and does nothing when no handler is
        /// attached.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public bool Visible
        {
            get { return _Visible; }
            set
            { 
                if (_Visible == value)
                  return;
                _Visible = value;
                this.Notify("Visible");
            }
        }

        public string Name
        {
            get { return _Name; }
            set 
            { 
                if (_Name == value)
                   return;
                _Name = value;
                this.Notify("Name");
            }
        }

        public string Key
        {
            get { return _Key; }
            set 
            {
                if (_Key == value)
                   return;
                _Key = value;
                this.Notify("Key"); 
            }
        }

        /// <summary>
        /// Assigns the backing fields directly, so creating a row raises no change notifications.
        /// </summary>
        public ColumnData(string name, bool visible,string key) 
        {
            _Name = name;
            _Visible = visible;
            _Key = key;
        }
    }
}
