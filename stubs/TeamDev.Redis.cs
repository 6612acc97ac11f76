// Stand-in for the TeamDev.Redis client library, which no package registry serves. It holds only
// the members that 005's BestShotMonitorPage calls and hands each call on to StackExchange.Redis,
// so the page reads a real Redis server.
using System;
using System.Linq;
using StackExchange.Redis;

namespace TeamDev.Redis
{
    public enum RedisCommand
    {
        SELECT,
    }

    public class RedisConfiguration
    {
        public string Host = "127.0.0.1";
        public int Port = 6379;
        public bool LogUnbalancedCommands;
    }

    public class RedisDataAccessProvider
    {
        private readonly RedisConfiguration configuration = new RedisConfiguration();
        private ConnectionMultiplexer connection;
        private int database;
        private int commandNo;

        public RedisConfiguration Configuration { get { return configuration; } }

        public void Connect()
        {
            ConfigurationOptions options = new ConfigurationOptions();
            options.EndPoints.Add(configuration.Host, configuration.Port);
            connection = ConnectionMultiplexer.Connect(options);
        }

        // SELECT picks the database the later reads use; other commands run on that database.
        public int SendCommand(RedisCommand command, params string[] args)
        {
            if (command == RedisCommand.SELECT)
            {
                database = int.Parse(args[0]);
            }
            else
            {
                connection.GetDatabase(database).Execute(command.ToString(), args.Cast<object>().ToArray());
            }
            return ++commandNo;
        }

        // Commands are sent synchronously, so each one is complete when SendCommand returns.
        public void WaitComplete(int commandId)
        {
        }

        // Key[pattern]: the names of the keys that match pattern in the selected database, in
        // name order, so that callers indexing a fresh lookup on each step see one order.
        public KeyCommands Key { get { return new KeyCommands(this); } }
        public StringCommands Strings { get { return new StringCommands(this); } }
        public HashCommands Hash { get { return new HashCommands(this); } }

        public void Close()
        {
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }

        private IDatabase Db { get { return connection.GetDatabase(database); } }

        public class KeyCommands
        {
            private readonly RedisDataAccessProvider provider;
            internal KeyCommands(RedisDataAccessProvider provider) { this.provider = provider; }

            public string[] this[string pattern]
            {
                get
                {
                    IServer server = provider.connection.GetServer(provider.connection.GetEndPoints()[0]);
                    return server.Keys(provider.database, pattern).Select(k => (string)k).OrderBy(k => k, StringComparer.Ordinal).ToArray();
                }
            }
        }

        public class StringCommands
        {
            private readonly RedisDataAccessProvider provider;
            internal StringCommands(RedisDataAccessProvider provider) { this.provider = provider; }

            public StringValue this[string key] { get { return new StringValue(provider.Db, key); } }
        }

        public class StringValue
        {
            private readonly IDatabase db;
            private readonly string key;
            internal StringValue(IDatabase db, string key) { this.db = db; this.key = key; }

            public string Get() { return db.StringGet(key); }
        }

        public class HashCommands
        {
            private readonly RedisDataAccessProvider provider;
            internal HashCommands(RedisDataAccessProvider provider) { this.provider = provider; }

            public HashValue this[string key] { get { return new HashValue(provider.Db, key); } }
        }

        public class HashValue
        {
            private readonly IDatabase db;
            private readonly string key;
            internal HashValue(IDatabase db, string key) { this.db = db; this.key = key; }

            public string Get(string field) { return db.HashGet(key, field); }
        }
    }
}
