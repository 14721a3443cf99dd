/*
 * Stand-in for the quote service: keeps the topics subscribed to, and raises OnSetTopic when the
 * host publishes one of them.
 */
using System;
using System.Collections.Generic;
using Puzzle.Predefine.Interfaces.Services.Quote;

namespace RealtimeFundHost
{
    public class QuoteService : IQuoteService
    {
        private readonly HashSet<string> topics = new HashSet<string>();

        public event Action<string, int, string, object> OnSetTopic;

        public void TopicSub(string topic)
        {
            lock (topics) topics.Add(topic);
        }

        public void Publish(string topic)
        {
            bool subscribed;
            lock (topics) subscribed = topics.Contains(topic);
            if (subscribed) OnSetTopic?.Invoke(topic, 0, "", null);
        }
    }

    public class QuoteServiceFactory : IQuoteServiceFactory
    {
        private readonly IQuoteService quoteService;

        public QuoteServiceFactory(IQuoteService quoteService)
        {
            this.quoteService = quoteService;
        }

        public IQuoteService FetchQuoteService()
        {
            return quoteService;
        }
    }
}
