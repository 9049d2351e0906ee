// Stand-in for an Entity Framework 4 provider for PostgreSQL: the command that EF4 runs. Npgsql allows one open
// reader per connection, while EF4 (lazy loading during a query, as SQL Server's multiple active result sets allow)
// may start a second command before the first reader is done; so each result is read whole and handed on from memory.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace EF4Npgsql {
    sealed class BufferedCommand : DbCommand, ICloneable {
        readonly NpgsqlCommand inner;

        public BufferedCommand(NpgsqlCommand inner) { this.inner = inner; }

        public object Clone() { return new BufferedCommand(inner.Clone()); }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) {
            var table = new DataTable();
            using (var reader = inner.ExecuteReader(behavior & ~(CommandBehavior.SequentialAccess | CommandBehavior.CloseConnection))) {
                // EF4 reads the keys that RETURNING gives back by name, and everything else by position.
                for (int i = 0; i < reader.FieldCount; i++) {
                    var name = reader.GetName(i);
                    table.Columns.Add(table.Columns.Contains(name) ? name + "_" + i : name, reader.GetFieldType(i));
                }
                var values = new object[reader.FieldCount];
                while (reader.Read()) {
                    reader.GetValues(values);
                    table.Rows.Add(values);
                }
            }
            return table.CreateDataReader();
        }

        public override string CommandText { get { return inner.CommandText; } set { inner.CommandText = value; } }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override bool DesignTimeVisible { get { return false; } set { } }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
        protected override DbConnection DbConnection { get { return inner.Connection; } set { inner.Connection = (NpgsqlConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
        protected override DbTransaction DbTransaction { get { return inner.Transaction; } set { inner.Transaction = (NpgsqlTransaction)value; } }
        public override void Cancel() { inner.Cancel(); }
        public override int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }
        public override object ExecuteScalar() { return inner.ExecuteScalar(); }
        public override void Prepare() { inner.Prepare(); }
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }
    }
}
