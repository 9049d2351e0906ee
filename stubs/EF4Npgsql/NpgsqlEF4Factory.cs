// Stand-in for an Entity Framework 4 provider for PostgreSQL: the ADO.NET factory registered under
// <system.data><DbProviderFactories> (invariant "EF4Npgsql"). It hands out Npgsql's objects and gives EF4
// its provider services. Its static constructor also serves the XML schema resources that Mono's
// System.Data.Entity.dll lacks, from the EntityFramework 6.4.4 package's EntityFramework.dll.
using System;
using System.Data.Common;
using System.Reflection;
using Npgsql;

namespace EF4Npgsql {
    public sealed class NpgsqlEF4Factory : DbProviderFactory, IServiceProvider {
        public static readonly NpgsqlEF4Factory Instance;

        const string ResourcePrefix = "System.Data.Resources.";
        const string ResourceAssembly = "EntityFramework, Version=6.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
        static Assembly resources;

        static NpgsqlEF4Factory() {
            // EF4 asks for the factory before it reads any model, so the handler is in place in time.
            AppDomain.CurrentDomain.ResourceResolve += ResolveResource;
            Instance = new NpgsqlEF4Factory();
        }

        static Assembly ResolveResource(object sender, ResolveEventArgs e) {
            if (e.Name == null || !e.Name.StartsWith(ResourcePrefix, StringComparison.Ordinal)) return null;
            if (resources == null) resources = Assembly.Load(ResourceAssembly);
            return resources.GetManifestResourceInfo(e.Name) != null ? resources : null;
        }

        public override DbConnection CreateConnection() { return NpgsqlFactory.Instance.CreateConnection(); }
        public override DbCommand CreateCommand() { return NpgsqlFactory.Instance.CreateCommand(); }

        public object GetService(Type serviceType) {
            return serviceType == typeof(DbProviderServices) ? NpgsqlEF4Services.Instance : null;
        }
    }
}
