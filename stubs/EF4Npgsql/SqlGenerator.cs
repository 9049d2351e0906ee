// Stand-in for an Entity Framework 4 provider for PostgreSQL: turns EF4 command trees into PostgreSQL.
// Every relational node becomes a sub-SELECT whose columns are the node's element type flattened (members of
// nested rows joined with '_'), so a property path var.a.b always reads "var"."a_b". EF's binding names are
// unique, so correlated references stay visible inside nested sub-SELECTs; APPLY becomes JOIN LATERAL.
// String parameters go untyped (unknown), so that "citext_column = @p" compares without regard to case.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Common.CommandTrees;
using System.Data.Metadata.Edm;
using System.Globalization;
using System.Linq;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace EF4Npgsql {
    sealed class SqlGenerator {
        readonly DbParameterCollection parameters;
        readonly bool constantsAsParameters;
        // A consumer of a sorted or grouped input refers to the input's variable under the consumer's alias.
        readonly Dictionary<string, string> alias = new Dictionary<string, string>();

        SqlGenerator(DbParameterCollection parameters, bool constantsAsParameters) {
            this.parameters = parameters;
            this.constantsAsParameters = constantsAsParameters;
        }

        public static string Generate(DbCommandTree tree, DbParameterCollection parameters) {
            foreach (var p in tree.Parameters) parameters.Add(Parameter(p.Key, p.Value, null));
            if (tree is DbQueryCommandTree) return new SqlGenerator(parameters, false).Rel(((DbQueryCommandTree)tree).Query);
            var g = new SqlGenerator(parameters, true);
            if (tree is DbInsertCommandTree) return g.Insert((DbInsertCommandTree)tree);
            if (tree is DbUpdateCommandTree) return g.Update((DbUpdateCommandTree)tree);
            if (tree is DbDeleteCommandTree) return g.Delete((DbDeleteCommandTree)tree);
            throw new NotSupportedException("Command tree " + tree.GetType().Name + " is not supported.");
        }

        static NpgsqlParameter Parameter(string name, TypeUsage type, object value) {
            var p = new NpgsqlParameter { ParameterName = name, Value = value ?? DBNull.Value };
            var kind = ((PrimitiveType)type.EdmType).PrimitiveTypeKind;
            if (kind == PrimitiveTypeKind.String) p.NpgsqlDbType = NpgsqlDbType.Unknown;
            else p.DbType = DbTypeOf(kind);
            return p;
        }

        // ---------------------------------------------------------------- insert, update, delete
        string Insert(DbInsertCommandTree t) {
            var sets = t.SetClauses.Cast<DbSetClause>().ToList();
            var sb = new StringBuilder("INSERT INTO " + Table(t.Target.Expression));
            if (sets.Count == 0) sb.Append(" DEFAULT VALUES");
            else sb.Append(" (" + string.Join(", ", sets.Select(s => Column(s.Property))) + ") VALUES (" + string.Join(", ", sets.Select(s => S(s.Value))) + ")");
            return sb.Append(Returning(t.Returning)).ToString();
        }

        string Update(DbUpdateCommandTree t) {
            var sets = t.SetClauses.Cast<DbSetClause>().Select(s => Column(s.Property) + " = " + S(s.Value)).ToList();
            if (sets.Count == 0) {
                // Only server values are read back: touch the row so that it counts as updated.
                var first = Q(((EntityType)((DbScanExpression)t.Target.Expression).Target.ElementType).KeyMembers[0].Name);
                sets.Add(first + " = " + Q(t.Target.VariableName) + "." + first);
            }
            return "UPDATE " + Table(t.Target.Expression) + " AS " + Q(t.Target.VariableName) + " SET " + string.Join(", ", sets)
                + " WHERE " + S(t.Predicate) + Returning(t.Returning);
        }

        string Delete(DbDeleteCommandTree t) {
            return "DELETE FROM " + Table(t.Target.Expression) + " AS " + Q(t.Target.VariableName) + " WHERE " + S(t.Predicate);
        }

        static string Column(DbExpression property) {
            return Q(((DbPropertyExpression)property).Property.Name);
        }

        static string Returning(DbExpression r) {
            if (r == null) return "";
            return " RETURNING " + string.Join(", ", ((DbNewInstanceExpression)r).Arguments.Select(Column));
        }

        // ---------------------------------------------------------------- relational nodes
        string Rel(DbExpression e) {
            switch (e.ExpressionKind) {
                case DbExpressionKind.Scan:
                    return "SELECT * FROM " + Table(e);
                case DbExpressionKind.Filter: {
                        var f = (DbFilterExpression)e;
                        return "SELECT * FROM " + From(f.Input) + " WHERE " + S(f.Predicate) + Resort(f.Input);
                    }
                case DbExpressionKind.Project: {
                        var p = (DbProjectExpression)e;
                        return "SELECT " + string.Join(", ", Expand(p.Projection, "").Select(c => c.Value + " AS " + Q(c.Key))) + " FROM " + From(p.Input) + Resort(p.Input);
                    }
                case DbExpressionKind.Sort: {
                        var s = (DbSortExpression)e;
                        return "SELECT * FROM " + From(s.Input) + " ORDER BY " + Keys(s.SortOrder);
                    }
                case DbExpressionKind.Skip: {
                        var s = (DbSkipExpression)e;
                        return "SELECT * FROM " + From(s.Input) + " ORDER BY " + Keys(s.SortOrder) + " OFFSET " + S(s.Count);
                    }
                case DbExpressionKind.Limit: {
                        var l = (DbLimitExpression)e;
                        if (l.Argument is DbSortExpression) {
                            var s = (DbSortExpression)l.Argument;
                            return "SELECT * FROM " + From(s.Input) + " ORDER BY " + Keys(s.SortOrder) + " LIMIT " + S(l.Limit);
                        }
                        if (l.Argument is DbSkipExpression) {
                            var s = (DbSkipExpression)l.Argument;
                            return "SELECT * FROM " + From(s.Input) + " ORDER BY " + Keys(s.SortOrder) + " LIMIT " + S(l.Limit) + " OFFSET " + S(s.Count);
                        }
                        return "SELECT * FROM (" + Rel(l.Argument) + ") AS " + Q(Fresh()) + " LIMIT " + S(l.Limit);
                    }
                case DbExpressionKind.Distinct:
                    return "SELECT DISTINCT * FROM (" + Rel(((DbDistinctExpression)e).Argument) + ") AS " + Q(Fresh());
                case DbExpressionKind.UnionAll: {
                        var u = (DbUnionAllExpression)e;
                        return "(" + Rel(u.Left) + ") UNION ALL (" + Rel(u.Right) + ")";
                    }
                case DbExpressionKind.CrossJoin: {
                        var j = (DbCrossJoinExpression)e;
                        return "SELECT " + JoinColumns(j.Inputs) + " FROM " + string.Join(" CROSS JOIN ", j.Inputs.Select(From));
                    }
                case DbExpressionKind.InnerJoin:
                case DbExpressionKind.LeftOuterJoin:
                case DbExpressionKind.FullOuterJoin: {
                        var j = (DbJoinExpression)e;
                        var kind = e.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN " : e.ExpressionKind == DbExpressionKind.LeftOuterJoin ? " LEFT OUTER JOIN " : " FULL OUTER JOIN ";
                        return "SELECT " + JoinColumns(new[] { j.Left, j.Right }) + " FROM " + From(j.Left) + kind + From(j.Right) + " ON " + S(j.JoinCondition);
                    }
                case DbExpressionKind.CrossApply:
                case DbExpressionKind.OuterApply: {
                        var a = (DbApplyExpression)e;
                        return "SELECT " + JoinColumns(new[] { a.Input, a.Apply }) + " FROM " + From(a.Input)
                            + (e.ExpressionKind == DbExpressionKind.CrossApply ? " CROSS JOIN LATERAL " + From(a.Apply) : " LEFT JOIN LATERAL " + From(a.Apply) + " ON TRUE");
                    }
                case DbExpressionKind.GroupBy:
                    return GroupBy((DbGroupByExpression)e);
                case DbExpressionKind.NewInstance:
                    // A collection constructor {a, b, ...}: one row per element.
                    return string.Join(" UNION ALL ", ((DbNewInstanceExpression)e).Arguments.Select(a => "SELECT " + string.Join(", ", Expand(a, "").Select(c => c.Value + " AS " + Q(c.Key)))));
            }
            // Relational kinds not listed, such as Intersect and Except, throw
            // NotSupportedException here, while EF's SQL Server provider translates them to
            // INTERSECT and EXCEPT.
            throw new NotSupportedException("Relational expression " + e.ExpressionKind + " is not supported.");
        }

        int fresh;
        string Fresh() {
            return "t" + (++fresh);
        }

        string GroupBy(DbGroupByExpression g) {
            var row = (RowType)((CollectionType)g.ResultType.EdmType).TypeUsage.EdmType;
            alias[g.Input.GroupVariableName] = g.Input.VariableName;
            var columns = new List<string>();
            int i = 0;
            foreach (var k in g.Keys) columns.Add(S(k) + " AS " + Q(row.Properties[i++].Name));
            foreach (var a in g.Aggregates) {
                var fa = a as DbFunctionAggregate;
                string fn = fa == null ? null : fa.Function.Name == "Count" || fa.Function.Name == "BigCount" ? "count" :
                    new[] { "Sum", "Min", "Max", "Avg" }.Contains(fa.Function.Name) ? fa.Function.Name.ToLowerInvariant() : null;
                // Only Count, BigCount, Sum, Min, Max and Avg are translated, and any other
                // canonical aggregate such as Edm.StDev throws here, while EF's SQL Server
                // provider maps StDev to STDEV.
                if (fn == null) throw new NotSupportedException("Aggregate " + (fa == null ? a.GetType().Name : fa.Function.FullName) + " is not supported.");
                columns.Add("CAST(" + fn + "(" + (fa.Distinct ? "DISTINCT " : "") + string.Join(", ", fa.Arguments.Select(S)) + ") AS " + PgType(fa.ResultType) + ") AS " + Q(row.Properties[i++].Name));
            }
            return "SELECT " + string.Join(", ", columns) + " FROM " + FromExpression(g.Input.Expression, g.Input.VariableName)
                + (g.Keys.Count > 0 ? " GROUP BY " + string.Join(", ", g.Keys.Select(S)) : "");
        }

        string From(DbExpressionBinding b) {
            return FromExpression(b.Expression, b.VariableName);
        }

        string FromExpression(DbExpression e, string variable) {
            return (e.ExpressionKind == DbExpressionKind.Scan ? Table(e) : "(" + Rel(e) + ")") + " AS " + Q(variable);
        }

        // A consumer of an ordered input (a sort, or a limit or skip over one) repeats its ORDER BY, with the
        // sort's variable read as the consumer's variable: sorting, skipping and limiting keep the columns.
        string Resort(DbExpressionBinding input) {
            DbExpression e = input.Expression;
            if (e is DbLimitExpression) e = ((DbLimitExpression)e).Argument;
            IList<DbSortClause> keys;
            string sortVariable;
            if (e is DbSortExpression) { keys = ((DbSortExpression)e).SortOrder; sortVariable = ((DbSortExpression)e).Input.VariableName; }
            else if (e is DbSkipExpression) { keys = ((DbSkipExpression)e).SortOrder; sortVariable = ((DbSkipExpression)e).Input.VariableName; }
            else return "";
            string old;
            bool had = alias.TryGetValue(sortVariable, out old);
            alias[sortVariable] = input.VariableName;
            try {
                return " ORDER BY " + Keys(keys);
            } finally {
                if (had) alias[sortVariable] = old; else alias.Remove(sortVariable);
            }
        }

        string Keys(IList<DbSortClause> keys) {
            return string.Join(", ", keys.Select(k => S(k.Expression) + (k.Ascending ? " ASC" : " DESC")));
        }

        static string JoinColumns(IEnumerable<DbExpressionBinding> inputs) {
            var columns = new List<string>();
            foreach (var b in inputs)
                foreach (var c in FlatColumns(((CollectionType)b.Expression.ResultType.EdmType).TypeUsage))
                    columns.Add(Q(b.VariableName) + "." + Q(c) + " AS " + Q(b.VariableName + "_" + c));
            return string.Join(", ", columns);
        }

        // The flattened column names of an element type; a scalar element is the column "value_".
        static List<string> FlatColumns(TypeUsage t) {
            var result = new List<string>();
            var st = t.EdmType as StructuralType;
            if (st == null) {
                result.Add("value_");
                return result;
            }
            foreach (var p in st.Members.OfType<EdmProperty>()) {
                if (p.TypeUsage.EdmType is StructuralType) result.AddRange(FlatColumns(p.TypeUsage).Select(c => p.Name + "_" + c));
                else result.Add(p.Name);
            }
            return result;
        }

        // The columns (name, SQL) of a projection.
        List<KeyValuePair<string, string>> Expand(DbExpression e, string prefix) {
            var result = new List<KeyValuePair<string, string>>();
            var row = e.ResultType.EdmType as RowType;
            if (e is DbNewInstanceExpression && row != null) {
                var n = (DbNewInstanceExpression)e;
                for (int i = 0; i < row.Properties.Count; i++) {
                    var name = prefix + row.Properties[i].Name;
                    if (n.Arguments[i].ResultType.EdmType is StructuralType) result.AddRange(Expand(n.Arguments[i], name + "_"));
                    else result.Add(new KeyValuePair<string, string>(name, S(n.Arguments[i])));
                }
            } else if (e.ResultType.EdmType is StructuralType) {
                var path = Path(e);
                foreach (var c in FlatColumns(e.ResultType)) result.Add(new KeyValuePair<string, string>(prefix + c, path(c)));
            } else {
                result.Add(new KeyValuePair<string, string>(prefix.Length > 0 ? prefix.TrimEnd('_') : "value_", S(e)));
            }
            return result;
        }

        // var.a.b as a function of the flattened column below it: "var"."a_b_column".
        Func<string, string> Path(DbExpression e) {
            var names = new List<string>();
            while (e is DbPropertyExpression) {
                names.Insert(0, ((DbPropertyExpression)e).Property.Name);
                e = ((DbPropertyExpression)e).Instance;
            }
            if (!(e is DbVariableReferenceExpression)) throw new NotSupportedException("Structured value " + e.ExpressionKind + " is not supported.");
            var variable = Q(AliasOf(((DbVariableReferenceExpression)e).VariableName));
            var stem = string.Concat(names.Select(n => n + "_"));
            return c => variable + "." + Q(stem + c);
        }

        string AliasOf(string variable) {
            string a;
            while (alias.TryGetValue(variable, out a) && a != variable) variable = a;
            return variable;
        }

        // ---------------------------------------------------------------- scalar expressions
        string S(DbExpression e) {
            switch (e.ExpressionKind) {
                case DbExpressionKind.Property: {
                        var names = new List<string>();
                        while (e is DbPropertyExpression) {
                            names.Insert(0, ((DbPropertyExpression)e).Property.Name);
                            e = ((DbPropertyExpression)e).Instance;
                        }
                        if (!(e is DbVariableReferenceExpression)) throw new NotSupportedException("Property of " + e.ExpressionKind + " is not supported.");
                        return Q(AliasOf(((DbVariableReferenceExpression)e).VariableName)) + "." + Q(string.Join("_", names));
                    }
                case DbExpressionKind.VariableReference:
                    return Q(AliasOf(((DbVariableReferenceExpression)e).VariableName)) + "." + Q("value_");
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.Constant:
                    return Constant((DbConstantExpression)e);
                case DbExpressionKind.Null:
                    return e.ResultType.EdmType is PrimitiveType ? "CAST(NULL AS " + PgType(e.ResultType) + ")" : "NULL";
                case DbExpressionKind.Equals: return Binary(e, "=");
                case DbExpressionKind.NotEquals: return Binary(e, "<>");
                case DbExpressionKind.LessThan: return Binary(e, "<");
                case DbExpressionKind.LessThanOrEquals: return Binary(e, "<=");
                case DbExpressionKind.GreaterThan: return Binary(e, ">");
                case DbExpressionKind.GreaterThanOrEquals: return Binary(e, ">=");
                case DbExpressionKind.And: return Binary(e, "AND");
                case DbExpressionKind.Or: return Binary(e, "OR");
                case DbExpressionKind.Not:
                    return "(NOT " + S(((DbNotExpression)e).Argument) + ")";
                case DbExpressionKind.IsNull:
                    return "(" + S(((DbIsNullExpression)e).Argument) + " IS NULL)";
                case DbExpressionKind.IsEmpty:
                    return "(NOT EXISTS (" + Rel(((DbIsEmptyExpression)e).Argument) + "))";
                case DbExpressionKind.Element:
                    return "(" + Rel(((DbElementExpression)e).Argument) + ")";
                case DbExpressionKind.Like: {
                        var l = (DbLikeExpression)e;
                        return "(" + S(l.Argument) + " LIKE " + S(l.Pattern) + (l.Escape is DbNullExpression ? "" : " ESCAPE " + S(l.Escape)) + ")";
                    }
                case DbExpressionKind.Case: {
                        var c = (DbCaseExpression)e;
                        var sb = new StringBuilder("CASE");
                        for (int i = 0; i < c.When.Count; i++) sb.Append(" WHEN " + S(c.When[i]) + " THEN " + S(c.Then[i]));
                        return sb.Append(" ELSE " + S(c.Else) + " END").ToString();
                    }
                case DbExpressionKind.Cast:
                    return "CAST(" + S(((DbCastExpression)e).Argument) + " AS " + PgType(e.ResultType) + ")";
                case DbExpressionKind.UnaryMinus:
                    return "(-" + S(((DbArithmeticExpression)e).Arguments[0]) + ")";
                case DbExpressionKind.Plus: return Arithmetic(e, "+");
                case DbExpressionKind.Minus: return Arithmetic(e, "-");
                case DbExpressionKind.Multiply: return Arithmetic(e, "*");
                case DbExpressionKind.Divide: return Arithmetic(e, "/");
                case DbExpressionKind.Modulo: return Arithmetic(e, "%");
                case DbExpressionKind.Function:
                    return Function((DbFunctionExpression)e);
            }
            throw new NotSupportedException("Expression " + e.ExpressionKind + " is not supported.");
        }

        string Binary(DbExpression e, string op) {
            var b = (DbBinaryExpression)e;
            return "(" + S(b.Left) + " " + op + " " + S(b.Right) + ")";
        }

        string Arithmetic(DbExpression e, string op) {
            var a = ((DbArithmeticExpression)e).Arguments;
            return "(" + S(a[0]) + " " + op + " " + S(a[1]) + ")";
        }

        string Function(DbFunctionExpression f) {
            var a = f.Arguments.Select(S).ToList();
            if (f.Function.NamespaceName == "Edm") {
                switch (f.Function.Name) {
                    case "ToLower": return "lower(" + a[0] + ")";
                    case "ToUpper": return "upper(" + a[0] + ")";
                    case "Trim": return "btrim(" + a[0] + ")";
                    case "Length": return "CAST(char_length(" + a[0] + ") AS int4)";
                    case "Concat": return "(" + a[0] + " || " + a[1] + ")";
                    // Edm.IndexOf(search, target) is 1-based, 0 when not found, as strpos(target, search).
                    case "IndexOf": return "strpos(" + a[1] + ", " + a[0] + ")";
                    case "Year":
                    case "Month":
                    case "Day":
                    case "Hour":
                    case "Minute":
                        return "CAST(date_part('" + f.Function.Name.ToLowerInvariant() + "', " + a[0] + ") AS int4)";
                    case "CurrentDateTime": return "LOCALTIMESTAMP";
                }
            }
            // Only the Edm functions listed above are translated, and others such as Edm.Substring
            // or Edm.Replace, as well as every store-specific function, throw here, while EF's SQL
            // Server provider translates them.
            throw new NotSupportedException("Function " + f.Function.FullName + " is not supported.");
        }

        string Constant(DbConstantExpression c) {
            if (constantsAsParameters) {
                var name = "p" + parameters.Count;
                parameters.Add(Parameter(name, c.ResultType, c.Value));
                return "@" + name;
            }
            var v = c.Value;
            if (v is string) return "'" + ((string)v).Replace("'", "''") + "'";
            if (v is bool) return (bool)v ? "TRUE" : "FALSE";
            if (v is DateTime) return "TIMESTAMP '" + ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.ffffff", CultureInfo.InvariantCulture) + "'";
            if (v is byte[]) return "'\\x" + BitConverter.ToString((byte[])v).Replace("-", "") + "'::bytea";
            if (v is IFormattable) return "CAST(" + ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture) + " AS " + PgType(c.ResultType) + ")";
            throw new NotSupportedException("Constant of type " + v.GetType() + " is not supported.");
        }

        static string Table(DbExpression scan) {
            var set = ((DbScanExpression)scan).Target;
            MetadataProperty schema, table;
            set.MetadataProperties.TryGetValue("Schema", false, out schema);
            set.MetadataProperties.TryGetValue("Table", false, out table);
            var name = table != null && table.Value is string ? (string)table.Value : set.Name;
            return (schema != null && schema.Value is string ? Q((string)schema.Value) + "." : "") + Q(name);
        }

        static string Q(string identifier) {
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }

        static string PgType(TypeUsage t) {
            switch (((PrimitiveType)t.EdmType).PrimitiveTypeKind) {
                case PrimitiveTypeKind.Int32: return "int4";
                case PrimitiveTypeKind.Int64: return "int8";
                case PrimitiveTypeKind.Boolean: return "bool";
                case PrimitiveTypeKind.String: return "text";
                case PrimitiveTypeKind.DateTime: return "timestamp";
                case PrimitiveTypeKind.Decimal: return "numeric";
                case PrimitiveTypeKind.Double: return "float8";
                case PrimitiveTypeKind.Binary: return "bytea";
            }
            // Primitive kinds not listed, such as Guid, Int16 and Single, throw here, while EF's
            // SQL Server provider maps them to uniqueidentifier, smallint and real.
            throw new NotSupportedException("Type " + t.EdmType.Name + " is not supported.");
        }

        static DbType DbTypeOf(PrimitiveTypeKind kind) {
            switch (kind) {
                case PrimitiveTypeKind.Int32: return DbType.Int32;
                case PrimitiveTypeKind.Int64: return DbType.Int64;
                case PrimitiveTypeKind.Boolean: return DbType.Boolean;
                case PrimitiveTypeKind.DateTime: return DbType.DateTime;
                case PrimitiveTypeKind.Decimal: return DbType.Decimal;
                case PrimitiveTypeKind.Double: return DbType.Double;
                case PrimitiveTypeKind.Binary: return DbType.Binary;
            }
            return DbType.Object;
        }
    }
}
