// Stand-in for an Entity Framework 4 provider for PostgreSQL: provider services (command definitions
// over Npgsql commands) and the provider manifest for the store types in ProviderManifest.xml.
using System;
using System.Data;
using System.Data.Common;
using System.Data.Common.CommandTrees;
using System.Data.Metadata.Edm;
using System.Xml;
using Npgsql;

namespace EF4Npgsql {
    public sealed class NpgsqlEF4Services : DbProviderServices {
        public static readonly NpgsqlEF4Services Instance = new NpgsqlEF4Services();

        protected override string GetDbProviderManifestToken(DbConnection connection) {
            bool close = connection.State != ConnectionState.Open;
            if (close) connection.Open();
            try {
                return ((NpgsqlConnection)connection).PostgreSqlVersion.Major.ToString();
            } finally {
                if (close) connection.Close();
            }
        }

        /// <summary>
        /// The manifest token is ignored, so every server version gets the same manifest, while
        /// EF's SQL Server provider picks its manifest by the token it returned.
        /// </summary>
        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) {
            return new NpgsqlEF4Manifest();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree) {
            var cmd = new NpgsqlCommand();
            cmd.CommandText = SqlGenerator.Generate(commandTree, cmd.Parameters);
            return CreateCommandDefinition(new BufferedCommand(cmd));
        }
    }

    public sealed class NpgsqlEF4Manifest : DbXmlEnabledProviderManifest {
        public NpgsqlEF4Manifest() : base(XmlReader.Create(typeof(NpgsqlEF4Manifest).Assembly.GetManifestResourceStream("EF4Npgsql.ProviderManifest.xml"))) {
        }

        protected override XmlReader GetDbInformation(string informationType) {
            // Every information type throws here, including the store schema definition and store
            // schema mapping, for which EF's SQL Server provider returns XML.
            throw new ProviderIncompatibleException("The provider has no " + informationType + ".");
        }

        // String Contains/StartsWith/EndsWith become LIKE, which is case-insensitive on citext.
        public override bool SupportsEscapingLikeArgument(out char escapeCharacter) {
            escapeCharacter = '\\';
            return true;
        }

        public override string EscapeLikeArgument(string argument) {
            return argument.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
        }

        public override TypeUsage GetEdmType(TypeUsage storeType) {
            switch (storeType.EdmType.Name) {
                case "int4": return TypeUsage.CreateDefaultTypeUsage(Edm(PrimitiveTypeKind.Int32));
                case "bool": return TypeUsage.CreateDefaultTypeUsage(Edm(PrimitiveTypeKind.Boolean));
                case "text":
                case "citext": return TypeUsage.CreateStringTypeUsage(Edm(PrimitiveTypeKind.String), true, false);
                case "timestamp": return TypeUsage.CreateDateTimeTypeUsage(Edm(PrimitiveTypeKind.DateTime), null);
                case "bytea": return TypeUsage.CreateBinaryTypeUsage(Edm(PrimitiveTypeKind.Binary), false);
            }
            throw new NotSupportedException("Store type " + storeType.EdmType.Name + " is not supported.");
        }

        public override TypeUsage GetStoreType(TypeUsage edmType) {
            var pt = edmType.EdmType as PrimitiveType;
            var st = StoreTypeNameToStorePrimitiveType;
            switch (pt == null ? (PrimitiveTypeKind?)null : pt.PrimitiveTypeKind) {
                case PrimitiveTypeKind.Int32: return TypeUsage.CreateDefaultTypeUsage(st["int4"]);
                case PrimitiveTypeKind.Boolean: return TypeUsage.CreateDefaultTypeUsage(st["bool"]);
                case PrimitiveTypeKind.String: return TypeUsage.CreateStringTypeUsage(st["text"], true, false);
                case PrimitiveTypeKind.DateTime: return TypeUsage.CreateDateTimeTypeUsage(st["timestamp"], null);
                case PrimitiveTypeKind.Binary: return TypeUsage.CreateBinaryTypeUsage(st["bytea"], false);
            }
            throw new NotSupportedException("EDM type " + edmType + " is not supported.");
        }

        static PrimitiveType Edm(PrimitiveTypeKind kind) {
            return PrimitiveType.GetEdmPrimitiveType(kind);
        }
    }
}
