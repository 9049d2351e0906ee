using System.Data.Metadata.Edm;
using System.Data.Objects.DataClasses;

[assembly: EdmSchemaAttribute()]
#region EDM Relationship Metadata

[assembly: EdmRelationshipAttribute("NemesisEventsModel", "FK_Events_Users", "Users", RelationshipMultiplicity.One, typeof(Soldato.Nemesis.Events.Data.User), "Events", RelationshipMultiplicity.Many, typeof(Soldato.Nemesis.Events.Data.Event), true)]
[assembly: EdmRelationshipAttribute("NemesisEventsModel", "FK_Events_Venues", "Venues", RelationshipMultiplicity.One, typeof(Soldato.Nemesis.Events.Data.Venue), "Events", RelationshipMultiplicity.Many, typeof(Soldato.Nemesis.Events.Data.Event), true)]
[assembly: EdmRelationshipAttribute("NemesisEventsModel", "FK_Venues_Areas", "Areas", RelationshipMultiplicity.One, typeof(Soldato.Nemesis.Events.Data.Area), "Venues", RelationshipMultiplicity.Many, typeof(Soldato.Nemesis.Events.Data.Venue), true)]
[assembly: EdmRelationshipAttribute("NemesisEventsModel", "UsersRegisteredToEvent", "Event", RelationshipMultiplicity.Many, typeof(Soldato.Nemesis.Events.Data.Event), "User", RelationshipMultiplicity.Many, typeof(Soldato.Nemesis.Events.Data.User))]
[assembly: EdmRelationshipAttribute("NemesisEventsModel", "UserAreaWatches", "Area", RelationshipMultiplicity.Many, typeof(Soldato.Nemesis.Events.Data.Area), "User", RelationshipMultiplicity.Many, typeof(Soldato.Nemesis.Events.Data.User))]

#endregion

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
    [EdmEntityTypeAttribute(NamespaceName="NemesisEventsModel", Name="Area")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Area : EntityObject {
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public int AreaId {
            get {
                return _AreaId;
            }
            set {
                if ((_AreaId != value)) {
                    this.ReportPropertyChanging("AreaId");
                    _AreaId = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("AreaId");
                }
            }
        }
        private int _AreaId;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string Name {
            get {
                return _Name;
            }
            set {
                this.ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }
        private string _Name;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [SoapIgnore()]
        [XmlIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NemesisEventsModel", "FK_Venues_Areas", "Venues")]
        public EntityCollection<Venue> Venues {
            get {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<Venue>("NemesisEventsModel.FK_Venues_Areas", "Venues");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<Venue>("NemesisEventsModel.FK_Venues_Areas", "Venues", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [SoapIgnore()]
        [XmlIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NemesisEventsModel", "UserAreaWatches", "User")]
        public EntityCollection<User> WatchingUsers {
            get {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<User>("NemesisEventsModel.UserAreaWatches", "User");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<User>("NemesisEventsModel.UserAreaWatches", "User", value);
                }
            }
        }
    }
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="NemesisEventsModel", Name="Event")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class Event : EntityObject {
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public int EventId {
            get {
                return _EventId;
            }
            set {
                if ((_EventId != value)) {
                    this.ReportPropertyChanging("EventId");
                    _EventId = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("EventId");
                }
            }
        }
        private int _EventId;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string Name {
            get {
                return _Name;
            }
            set {
                this.ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }
        private string _Name;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public global::System.DateTime DateBegin {
            get {
                return _DateBegin;
            }
            set {
                this.ReportPropertyChanging("DateBegin");
                _DateBegin = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DateBegin");
            }
        }
        private global::System.DateTime _DateBegin;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string Description {
            get {
                return _Description;
            }
            set {
                this.ReportPropertyChanging("Description");
                _Description = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Description");
            }
        }
        private string _Description;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        public string Organizer {
            get {
                return _Organizer;
            }
            set {
                this.ReportPropertyChanging("Organizer");
                _Organizer = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Organizer");
            }
        }
        private string _Organizer;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string OwnerUserName {
            get {
                return _OwnerUserName;
            }
            set {
                this.ReportPropertyChanging("OwnerUserName");
                _OwnerUserName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("OwnerUserName");
            }
        }
        private string _OwnerUserName;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public bool UseRegistration {
            get {
                return _UseRegistration;
            }
            set {
                this.ReportPropertyChanging("UseRegistration");
                _UseRegistration = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("UseRegistration");
            }
        }
        private bool _UseRegistration;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public bool AllowRegistration {
            get {
                return _AllowRegistration;
            }
            set {
                this.ReportPropertyChanging("AllowRegistration");
                _AllowRegistration = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("AllowRegistration");
            }
        }
        private bool _AllowRegistration;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public int VenueId {
            get {
                return _VenueId;
            }
            set {
                this.ReportPropertyChanging("VenueId");
                _VenueId = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("VenueId");
            }
        }
        private int _VenueId;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public int AdmissionFee {
            get {
                return _AdmissionFee;
            }
            set {
                this.ReportPropertyChanging("AdmissionFee");
                _AdmissionFee = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("AdmissionFee");
            }
        }
        private int _AdmissionFee;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NemesisEventsModel", "FK_Events_Users", "Users")]
        public User OwnerUser {
            get {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<User>("NemesisEventsModel.FK_Events_Users", "Users").Value;
            }
            set {
                ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<User>("NemesisEventsModel.FK_Events_Users", "Users").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NemesisEventsModel", "FK_Events_Venues", "Venues")]
        public Venue Venue {
            get {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<Venue>("NemesisEventsModel.FK_Events_Venues", "Venues").Value;
            }
            set {
                ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<Venue>("NemesisEventsModel.FK_Events_Venues", "Venues").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [SoapIgnore()]
        [XmlIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NemesisEventsModel", "UsersRegisteredToEvent", "User")]
        public EntityCollection<User> UsersRegistered {
            get {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<User>("NemesisEventsModel.UsersRegisteredToEvent", "User");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<User>("NemesisEventsModel.UsersRegisteredToEvent", "User", value);
                }
            }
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
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="NemesisEventsModel", Name="Venue")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class Venue : EntityObject {
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public int VenueId {
            get {
                return _VenueId;
            }
            set {
                if ((_VenueId != value)) {
                    this.ReportPropertyChanging("VenueId");
                    _VenueId = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("VenueId");
                }
            }
        }
        private int _VenueId;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public string Name {
            get {
                return _Name;
            }
            set {
                this.ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Name");
            }
        }
        private string _Name;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMemberAttribute()]
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        public int AreaId {
            get {
                return _AreaId;
            }
            set {
                this.ReportPropertyChanging("AreaId");
                _AreaId = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("AreaId");
            }
        }
        private int _AreaId;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NemesisEventsModel", "FK_Venues_Areas", "Areas")]
        public Area Area {
            get {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<Area>("NemesisEventsModel.FK_Venues_Areas", "Areas").Value;
            }
            set {
                ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<Area>("NemesisEventsModel.FK_Venues_Areas", "Areas").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [SoapIgnore()]
        [XmlIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NemesisEventsModel", "FK_Events_Venues", "Events")]
        public EntityCollection<Event> Events {
            get {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<Event>("NemesisEventsModel.FK_Events_Venues", "Events");
            }
            set {
                if ((value != null)) {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<Event>("NemesisEventsModel.FK_Events_Venues", "Events", value);
                }
            }
        }
    }
}
