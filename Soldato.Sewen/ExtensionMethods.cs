using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.Common;
using System.Globalization;

namespace Soldato.Sewen {
    public static class ExtensionMethods {

        /// <summary>
        /// Reads a provider configuration value and removes it from the collection, so that whatever is
        /// left over can be rejected as unrecognized.
        /// </summary>
        public static string GetConfigValue(this NameValueCollection config, string name, string defaultValue) {
            if (config == null) throw new ArgumentNullException(nameof(config));
            var value = config[name];
            config.Remove(name);
            return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
        }

        /// <summary>
        /// Like GetConfigValue, converted to T; enums are parsed by name.
        /// </summary>
        public static T GetConfigValue<T>(this NameValueCollection config, string name, T defaultValue) {
            var value = config.GetConfigValue(name, null);
            if (value == null) return defaultValue;
            if (typeof(T).IsEnum) return (T)Enum.Parse(typeof(T), value);
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Creates an unopened connection through the factory that the providerName names.
        /// </summary>
        public static DbConnection CreateDbConnection(this ConnectionStringSettings settings) {
            if (settings == null) throw new ArgumentNullException(nameof(settings));
            var con = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
            con.ConnectionString = settings.ConnectionString;
            return con;
        }

        public static DbParameter AddParameterWithValue(this DbCommand cmd, string name, object value) {
            if (cmd == null) throw new ArgumentNullException(nameof(cmd));
            var p = cmd.CreateParameter();
            p.ParameterName = name;
            p.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(p);
            return p;
        }

    }
}
