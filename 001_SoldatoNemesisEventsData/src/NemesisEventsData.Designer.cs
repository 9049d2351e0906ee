namespace Soldato.Nemesis.Events.Data {
    using System;
    using System.Data.EntityClient;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public class NemesisEventsEntities : ObjectContext {
        /// <summary>
        /// Initializes a new NemesisEventsEntities object using the connection string found in the 'NemesisEventsEntities' section of the application configuration file.
        /// </summary>
        public NemesisEventsEntities() : 
                base("name=NemesisEventsEntities", "NemesisEventsEntities") {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        
        /// <summary>
        /// Initialize a new NemesisEventsEntities object.
        /// </summary>
        public NemesisEventsEntities(string connectionString) : 
                base(connectionString, "NemesisEventsEntities") {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        
        /// <summary>
        /// Initialize a new NemesisEventsEntities object.
        /// </summary>
        public NemesisEventsEntities(EntityConnection connection) : 
                base(connection, "NemesisEventsEntities") {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<Area> Areas {
            get {
                if ((_Areas == null)) {
                    _Areas = base.CreateObjectSet<Area>("Areas");
                }
                return _Areas;
            }
        }
        private ObjectSet<Area> _Areas;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<Event> Events {
            get {
                if ((_Events == null)) {
                    _Events = base.CreateObjectSet<Event>("Events");
                }
                return _Events;
            }
        }
        private ObjectSet<Event> _Events;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<User> Users {
            get {
                if ((_Users == null)) {
                    _Users = base.CreateObjectSet<User>("Users");
                }
                return _Users;
            }
        }
        private ObjectSet<User> _Users;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectSet<Venue> Venues {
            get {
                if ((_Venues == null)) {
                    _Venues = base.CreateObjectSet<Venue>("Venues");
                }
                return _Venues;
            }
        }
        private ObjectSet<Venue> _Venues;
        /// <summary>
        /// Deprecated Method for adding a new object to the Areas EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToAreas(Area area) {
            base.AddObject("Areas", area);
        }
        /// <summary>
        /// Deprecated Method for adding a new object to the Events EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToEvents(Event @event) {
            base.AddObject("Events", @event);
        }
        /// <summary>
        /// Deprecated Method for adding a new object to the Users EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToUsers(User user) {
            base.AddObject("Users", user);
        }
        /// <summary>
        /// Deprecated Method for adding a new object to the Venues EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToVenues(Venue venue) {
            base.AddObject("Venues", venue);
        }
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="NemesisEventsModel", Name="User")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class User : EntityObject {
        /// <summary>
        /// Create a new User object.
        /// </summary>
        /// <param name="userName">Initial value of the UserName property.</param>
        /// <param name="passwordHash">Initial value of the PasswordHash property.</param>
        /// <param name="passwordSalt">Initial value of the PasswordSalt property.</param>
        /// <param name="email">Initial value of the Email property.</param>
        /// <param name="isApproved">Initial value of the IsApproved property.</param>
        /// <param name="dateCreated">Initial value of the DateCreated property.</param>
        /// <param name="dateLastPasswordChange">Initial value of the DateLastPasswordChange property.</param>
        /// <param name="isAdministrator">Initial value of the IsAdministrator property.</param>
        /// <param name="isOrganizer">Initial value of the IsOrganizer property.</param>
        /// <param name="isCommercial">Initial value of the IsCommercial property.</param>
        /// <param name="sendSingleMessages">Initial value of the SendSingleMessages property.</param>
        /// <param name="sendDailyMessages">Initial value of the SendDailyMessages property.</param>
        /// <param name="sendWeeklyMessages">Initial value of the SendWeeklyMessages property.</param>
        public static User CreateUser(string userName, byte[] passwordHash, byte[] passwordSalt, string email, bool isApproved, global::System.DateTime dateCreated, global::System.DateTime dateLastPasswordChange, bool isAdministrator, bool isOrganizer, bool isCommercial, bool sendSingleMessages, bool sendDailyMessages, bool sendWeeklyMessages) {
            User user = new User();
            user.UserName = userName;
            user.PasswordHash = passwordHash;
            user.PasswordSalt = passwordSalt;
            user.Email = email;
            user.IsApproved = isApproved;
            user.DateCreated = dateCreated;
            user.DateLastPasswordChange = dateLastPasswordChange;
            user.IsAdministrator = isAdministrator;
            user.IsOrganizer = isOrganizer;
            user.IsCommercial = isCommercial;
            user.SendSingleMessages = sendSingleMessages;
            user.SendDailyMessages = sendDailyMessages;
            user.SendWeeklyMessages = sendWeeklyMessages;
            return user;
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public string UserName {
            get {
                return _UserName;
            }
            set {
                if ((_UserName != value)) {
                    this.ReportPropertyChanging("UserName");
                    _UserName = StructuralObject.SetValidValue(value, false);
                    this.ReportPropertyChanged("UserName");
                }
            }
        }
        private string _UserName;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public byte[] PasswordHash {
            get {
                return StructuralObject.GetValidValue(_PasswordHash);
            }
            set {
                this.ReportPropertyChanging("PasswordHash");
                _PasswordHash = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("PasswordHash");
            }
        }
        private byte[] _PasswordHash;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public byte[] PasswordSalt {
            get {
                return StructuralObject.GetValidValue(_PasswordSalt);
            }
            set {
                this.ReportPropertyChanging("PasswordSalt");
                _PasswordSalt = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("PasswordSalt");
            }
        }
        private byte[] _PasswordSalt;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string Email {
            get {
                return _Email;
            }
            set {
                this.ReportPropertyChanging("Email");
                _Email = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Email");
            }
        }
        private string _Email;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string Comment {
            get {
                return _Comment;
            }
            set {
                this.ReportPropertyChanging("Comment");
                _Comment = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Comment");
            }
        }
        private string _Comment;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public bool IsApproved {
            get {
                return _IsApproved;
            }
            set {
                this.ReportPropertyChanging("IsApproved");
                _IsApproved = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IsApproved");
            }
        }
        private bool _IsApproved;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.DateTime DateCreated {
            get {
                return _DateCreated;
            }
            set {
                this.ReportPropertyChanging("DateCreated");
                _DateCreated = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DateCreated");
            }
        }
        private global::System.DateTime _DateCreated;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<global::System.DateTime> DateLastLogin {
            get {
                return _DateLastLogin;
            }
            set {
                this.ReportPropertyChanging("DateLastLogin");
                _DateLastLogin = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DateLastLogin");
            }
        }
        private Nullable<global::System.DateTime> _DateLastLogin;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public Nullable<global::System.DateTime> DateLastActivity {
            get {
                return _DateLastActivity;
            }
            set {
                this.ReportPropertyChanging("DateLastActivity");
                _DateLastActivity = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DateLastActivity");
            }
        }
        private Nullable<global::System.DateTime> _DateLastActivity;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.DateTime DateLastPasswordChange {
            get {
                return _DateLastPasswordChange;
            }
            set {
                this.ReportPropertyChanging("DateLastPasswordChange");
                _DateLastPasswordChange = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DateLastPasswordChange");
            }
        }
        private global::System.DateTime _DateLastPasswordChange;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string DisplayName {
            get {
                return _DisplayName;
            }
            set {
                this.ReportPropertyChanging("DisplayName");
                _DisplayName = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("DisplayName");
            }
        }
        private string _DisplayName;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public bool IsAdministrator {
            get {
                return _IsAdministrator;
            }
            set {
                this.ReportPropertyChanging("IsAdministrator");
                _IsAdministrator = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IsAdministrator");
            }
        }
        private bool _IsAdministrator;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public bool IsOrganizer {
            get {
                return _IsOrganizer;
            }
            set {
                this.ReportPropertyChanging("IsOrganizer");
                _IsOrganizer = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IsOrganizer");
            }
        }
        private bool _IsOrganizer;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public bool IsCommercial {
            get {
                return _IsCommercial;
            }
            set {
                this.ReportPropertyChanging("IsCommercial");
                _IsCommercial = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IsCommercial");
            }
        }
        private bool _IsCommercial;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public bool SendSingleMessages {
            get {
                return _SendSingleMessages;
            }
            set {
                this.ReportPropertyChanging("SendSingleMessages");
                _SendSingleMessages = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("SendSingleMessages");
            }
        }
        private bool _SendSingleMessages;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public bool SendDailyMessages {
            get {
                return _SendDailyMessages;
            }
            set {
                this.ReportPropertyChanging("SendDailyMessages");
                _SendDailyMessages = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("SendDailyMessages");
            }
        }
        private bool _SendDailyMessages;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public bool SendWeeklyMessages {
            get {
                return _SendWeeklyMessages;
            }
            set {
                this.ReportPropertyChanging("SendWeeklyMessages");
                _SendWeeklyMessages = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("SendWeeklyMessages");
            }
        }
        private bool _SendWeeklyMessages;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [SoapIgnore()]
        [XmlIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NemesisEventsModel", "FK_Events_Users", "Events")]
        public EntityCollection<Event> EventsOwned {
            get {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<Event>("NemesisEventsModel.FK_Events_Users", "Events");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<Event>("NemesisEventsModel.FK_Events_Users", "Events", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [SoapIgnore()]
        [XmlIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NemesisEventsModel", "UsersRegisteredToEvent", "Event")]
        public EntityCollection<Event> EventsRegistered {
            get {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<Event>("NemesisEventsModel.UsersRegisteredToEvent", "Event");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<Event>("NemesisEventsModel.UsersRegisteredToEvent", "Event", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [SoapIgnore()]
        [XmlIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NemesisEventsModel", "UserAreaWatches", "Area")]
        public EntityCollection<Area> WatchedAreas {
            get {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<Area>("NemesisEventsModel.UserAreaWatches", "Area");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<Area>("NemesisEventsModel.UserAreaWatches", "Area", value);
                }
            }
        }
    }
}
