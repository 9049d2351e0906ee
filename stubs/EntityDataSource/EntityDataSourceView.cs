// Stands in for System.Web.UI.WebControls.EntityDataSourceView from .NET's System.Web.Entity.dll,
// which Mono does not ship: selects the entity set through Entity SQL Where/OrderBy and Include,
// and inserts, updates and deletes entities by setting their scalar properties from bound values.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Metadata.Edm;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace System.Web.UI.WebControls {
    /// <summary>
    /// Reads and writes one entity set through an Entity Framework ObjectContext that is opened on
    /// first use and disposed when the page unloads. Selects apply the owner's Where with its
    /// parameters, OrderBy and Include; inserts and updates copy bound values onto scalar
    /// properties and save. Unlike the real view, which deletes when EnableDelete is set, this stub
    /// overrides no delete, so a delete reaches the base DataSourceView and throws
    /// NotSupportedException.
    /// </summary>
    public class EntityDataSourceView : DataSourceView {
        private static readonly Dictionary<string, Type> clrTypes = new Dictionary<string, Type>();
        private readonly EntityDataSource owner;
        private ObjectContext context;
        private EntityType entityType;
        private Type clrType;

        public EntityDataSourceView(EntityDataSource owner, string viewName) : base(owner, viewName) {
            this.owner = owner;
        }

        public override bool CanInsert => this.owner.EnableInsert;

        public override bool CanUpdate => this.owner.EnableUpdate;

        internal void RaiseChanged() {
            this.OnDataSourceViewChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The context lives until the page unloads, so bound controls can read the entities it loaded.
        /// </summary>
        internal void DisposeContext() {
            if (this.context != null) this.context.Dispose();
            this.context = null;
        }

        protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments) {
            // A bound control that asks for sorting or paging gets an exception here, because this
            // stub leaves CanSort and CanPage at the base value false; the real view supports
            // both.
            arguments.RaiseUnsupportedCapabilitiesError(this);
            this.EnsureContext();
            var select = typeof(EntityDataSourceView).GetMethod(nameof(Select), BindingFlags.NonPublic | BindingFlags.Instance);
            return (IEnumerable)select.MakeGenericMethod(this.clrType).Invoke(this, null);
        }

        private IEnumerable Select<T>() {
            var query = this.context.CreateQuery<T>(string.Format("[{0}].[{1}]", this.context.DefaultContainerName, this.owner.EntitySetName));
            if (!string.IsNullOrEmpty(this.owner.Where)) {
                var values = this.owner.WhereParameters.GetValues(HttpContext.Current, this.owner);
                var parameters = new List<ObjectParameter>();
                foreach (Parameter p in this.owner.WhereParameters) {
                    var value = values[p.Name];
                    parameters.Add(value != null ? new ObjectParameter(p.Name, value) : new ObjectParameter(p.Name, ClrTypeOf(p)));
                }
                query = query.Where(this.owner.Where, parameters.ToArray());
            }
            if (!string.IsNullOrEmpty(this.owner.OrderBy)) query = query.OrderBy(this.owner.OrderBy);
            if (!string.IsNullOrEmpty(this.owner.Include)) {
                foreach (var path in this.owner.Include.Split(',')) query = query.Include(path.Trim());
            }
            return query.ToList();
        }

        protected override int ExecuteInsert(IDictionary values) {
            if (!this.CanInsert) throw new NotSupportedException("Insert is not enabled on " + this.owner.ID + ".");
            this.EnsureContext();
            var entity = Activator.CreateInstance(this.clrType);
            this.SetValues(entity, values, true);
            this.context.AddObject(this.owner.EntitySetName, entity);
            return this.context.SaveChanges();
        }

        protected override int ExecuteUpdate(IDictionary keys, IDictionary values, IDictionary oldValues) {
            if (!this.CanUpdate) throw new NotSupportedException("Update is not enabled on " + this.owner.ID + ".");
            this.EnsureContext();
            var entity = this.context.GetObjectByKey(this.KeyOf(keys, values));
            this.SetValues(entity, values, false);
            return this.context.SaveChanges();
        }

        /// <summary>
        /// Opens the context and finds the entity set's type in the model and its class among the loaded assemblies.
        /// </summary>
        private void EnsureContext() {
            if (this.context != null) return;
            this.context = new ObjectContext(this.owner.ConnectionString) { DefaultContainerName = this.owner.DefaultContainerName };
            var container = this.context.MetadataWorkspace.GetEntityContainer(this.context.DefaultContainerName, DataSpace.CSpace);
            this.entityType = container.GetEntitySetByName(this.owner.EntitySetName, false).ElementType;
            this.clrType = FindClrType(this.entityType);
            this.context.MetadataWorkspace.LoadFromAssembly(this.clrType.Assembly);
        }

        private static Type FindClrType(EntityType type) {
            lock (clrTypes) {
                if (clrTypes.TryGetValue(type.FullName, out var found)) return found;
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                    if (assembly.IsDynamic) continue;
                    Type[] types;
                    try {
                        types = assembly.GetTypes();
                    } catch (ReflectionTypeLoadException e) {
                        types = e.Types.Where(x => x != null).ToArray();
                    }
                    found = types.FirstOrDefault(t => t.GetCustomAttributes(typeof(EdmEntityTypeAttribute), false)
                        .Cast<EdmEntityTypeAttribute>().Any(a => a.NamespaceName == type.NamespaceName && a.Name == type.Name));
                    if (found != null) return clrTypes[type.FullName] = found;
                }
            }
            throw new InvalidOperationException("No loaded class is marked as entity type " + type.FullName + ".");
        }

        /// <summary>
        /// The key of the entity to change: the data keys the bound control passes, else the same names among its values.
        /// </summary>
        private EntityKey KeyOf(IDictionary keys, IDictionary values) {
            var members = new List<KeyValuePair<string, object>>();
            foreach (var member in this.entityType.KeyMembers) {
                var value = keys != null && keys.Contains(member.Name) ? keys[member.Name] : values[member.Name];
                var property = this.clrType.GetProperty(member.Name);
                members.Add(new KeyValuePair<string, object>(member.Name, ConvertValue(value, property.PropertyType, false)));
            }
            return new EntityKey(this.context.DefaultContainerName + "." + this.owner.EntitySetName, members);
        }

        /// <summary>
        /// Sets scalar properties (foreign keys included) from bound values, converted to the property's type.
        /// Keys keep their value on update, and an empty key on insert is left for the database to generate.
        /// </summary>
        private void SetValues(object entity, IDictionary values, bool inserting) {
            foreach (DictionaryEntry entry in values) {
                var name = (string)entry.Key;
                var property = this.clrType.GetProperty(name);
                var scalar = property == null ? null : (EdmScalarPropertyAttribute)Attribute.GetCustomAttribute(property, typeof(EdmScalarPropertyAttribute));
                if (scalar == null) throw new InvalidOperationException(string.Format("{0} has no scalar property {1}.", this.clrType.Name, name));
                var value = ConvertValue(entry.Value, property.PropertyType, scalar.IsNullable);
                if (scalar.EntityKeyProperty && (!inserting || value == null)) continue;
                property.SetValue(entity, value, null);
            }
        }

        private static object ConvertValue(object value, Type type, bool emptyIsNull) {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            var text = value as string;
            if (value == null || (text != null && text.Length == 0 && (emptyIsNull || target != typeof(string)))) return null;
            if (target.IsInstanceOfType(value)) return value;
            if (text != null) return TypeDescriptor.GetConverter(target).ConvertFromString(null, CultureInfo.CurrentCulture, text);
            return Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The type of a parameter that has no value, which Entity SQL still needs to know.
        /// </summary>
        private static Type ClrTypeOf(Parameter parameter) {
            switch (parameter.Type) {
                case TypeCode.Empty:
                case TypeCode.Object:
                case TypeCode.DBNull:
                    return typeof(string);
                default:
                    return Type.GetType("System." + parameter.Type);
            }
        }
    }
}
