/*
 * Stand-in for the order service's connection to the trading server: reads the trading accounts
 * and their balance margins from an XML data file (FundData.xml beside the program), answers
 * queries from it and pushes every account's rows on a timer. The file is read again each time,
 * so it may be edited while the program runs; a change to its list of accounts raises
 * OnAccountUpdate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using Puzzle.Predefine.Domains.Services.Order;
using Puzzle.Predefine.Interfaces.Services.Order;

namespace RealtimeFundHost
{
    /// <summary>
    /// The data file's content.
    /// </summary>
    public class FundData
    {
        public List<TradingAccount> Accounts { get; set; } = new List<TradingAccount>();
        public List<BalanceMargin> Margins { get; set; } = new List<BalanceMargin>();
    }

    public class OrderService : IOrderService
    {
        private static readonly XmlSerializer serializer = CreateSerializer();
        private readonly string dataFile;
        private readonly Timer pushTimer;
        private string accountList;

        public event Action<BalanceMargin, string, bool> OnBalanceMargin;
        public event Action OnAccountUpdate;

        public OrderService(string dataFile, int pushInterval)
        {
            this.dataFile = dataFile;
            accountList = AccountList(Load().Accounts);
            pushTimer = new Timer(Push, null, pushInterval, pushInterval);
        }

        public List<TradingAccount> GetTradingAccount()
        {
            return Load().Accounts;
        }

        /// <summary>
        /// Answers on another thread, as the server's answer would come: each of the account's
        /// rows, typed Query.
        /// </summary>
        public void QueryMargin(string brokerId, string accountId, string option, Action<BalanceMargin> callback)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    foreach (BalanceMargin margin in Load().Margins)
                    {
                        if (margin.BrokerID != brokerId || margin.AccountID != accountId) continue;
                        margin.MarginDataType = MarginDataType.Query;
                        callback(margin);
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("[OrderService] " + ex.Message);
                }
            });
        }

        private void Push(object state)
        {
            try
            {
                FundData data = Load();
                string list = AccountList(data.Accounts);
                if (list != accountList)
                {
                    accountList = list;
                    OnAccountUpdate?.Invoke();
                }
                foreach (TradingAccount account in data.Accounts)
                {
                    List<BalanceMargin> rows = data.Margins.FindAll(m => m.BrokerID == account.BrokerId && m.AccountID == account.AccountId);
                    for (int i = 0; i < rows.Count; i++)
                    {
                        rows[i].MarginDataType = MarginDataType.RealTime;
                        OnBalanceMargin?.Invoke(rows[i], "", i == rows.Count - 1);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[OrderService] " + ex.Message);
            }
        }

        private FundData Load()
        {
            using (FileStream stream = File.OpenRead(dataFile))
                return (FundData)serializer.Deserialize(stream);
        }

        private static string AccountList(List<TradingAccount> accounts)
        {
            return string.Join(";", accounts.Select(a => a.BrokerId + "," + a.AccountId + "," + a.DisplayName + "," + a.AccountGroupType));
        }

        /// <summary>
        /// Every property of an account or a margin row is read from an attribute, so that each
        /// one stands on one line of the file.
        /// </summary>
        private static XmlSerializer CreateSerializer()
        {
            XmlAttributeOverrides overrides = new XmlAttributeOverrides();
            foreach (Type type in new[] { typeof(TradingAccount), typeof(BalanceMargin) })
            {
                foreach (PropertyInfo property in type.GetProperties())
                    overrides.Add(type, property.Name, new XmlAttributes { XmlAttribute = new XmlAttributeAttribute() });
            }
            return new XmlSerializer(typeof(FundData), overrides);
        }
    }

    public class OrderServiceFactory : IOrderServiceFactory
    {
        private readonly IOrderService orderService;

        public OrderServiceFactory(IOrderService orderService)
        {
            this.orderService = orderService;
        }

        public IOrderService FetchOrderService()
        {
            return orderService;
        }
    }
}
