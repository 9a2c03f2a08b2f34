// Stand-in for the DeltaDNA analytics SDK (DeltaDNA): takes its calls and logs them, keeps nothing else.
using System;

namespace DeltaDNA
{
    public static class Logger { public enum Level { DEBUG } }

    public class DDNA
    {
        public static DDNA Instance { get; } = new DDNA();
        DDNA() { }
        public string ClientVersion { get; set; }
        public void SetLoggingLevel(Logger.Level level) { }
        public void StartSDK(string envKey, string collectURL, string engageURL) => Console.WriteLine("[DeltaDNA] start " + ClientVersion);
        public void RecordEvent<T>(T gameEvent) where T : GameEvent<T> => Console.WriteLine("[DeltaDNA] event " + gameEvent.name);
    }

    public class GameEvent<T> where T : GameEvent<T>
    {
        internal readonly string name;
        internal GameEvent(string name) { this.name = name; }
        /// <summary>
        /// The value is dropped, unlike DeltaDNA, which records it with the event; RecordEvent here
        /// prints only the event's name.
        /// </summary>
        public T AddParam(string key, object value) => (T)this;
    }
    public class GameEvent : GameEvent<GameEvent> { public GameEvent(string name) : base(name) { } }

    public class Transaction<T> : GameEvent<T> where T : Transaction<T>
    {
        /// <summary>
        /// type and both products are ignored; products print only when AddItem or SetRealCurrency
        /// is called on them.
        /// </summary>
        internal Transaction(string name, string type, Product productsReceived, Product productsSpent) : base("transaction " + name) { }
        public T SetTransactionId(string transactionId) => (T)this;
        public T SetProductId(string productId) => (T)this;
        public T SetServer(string server) => (T)this;
        public T SetReceipt(string receipt) => (T)this;
        public T SetReceiptSignature(string receiptSignature) => (T)this;
    }
    public class Transaction : Transaction<Transaction>
    {
        public Transaction(string name, string type, Product productsReceived, Product productsSpent) : base(name, type, productsReceived, productsSpent) { }
    }

    public class Product
    {
        public Product AddItem(string name, string type, int amount) { Console.WriteLine("[DeltaDNA] item " + name + " " + type); return this; }
        public Product SetRealCurrency(string type, int amount) { Console.WriteLine("[DeltaDNA] price " + amount + " " + type); return this; }
    }
}
