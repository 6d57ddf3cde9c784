namespace Zalsatra.Core.BaseTypes
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public abstract partial class GDataObject : IPointData
    {
        /// <summary>
        /// die eindeutige Identifikation.
        /// </summary>
        private GPntId _pntId;

        /// <summary>
        /// der zugeordnete Punktcode.
        /// </summary>
        private GPntCode _pntCode;

        /// <summary>
        /// Eine optionale Besonderheit/Notiz.
        /// </summary>
        private string _note;

        /// <summary>
        /// der Punktype
        /// </summary>
        private GPntType _ntype;

        /// <summary>
        /// Die Geometrie des Punktes.
        /// </summary>
        [NonSerialized]
        private IFileLocator _pntState;

        /// <summary>
        /// Der Speicherindex.
        /// </summary>
        [NonSerialized]
        private StorageIndex _storageIndex;

        /// <summary>
        /// das Attribute.
        /// </summary>
        private DataObjectAttributes _attributes;

        /// <summary>
        /// Laufzeit-Attribute.
        /// </summary>
        private DataObjectTemporaryAttributes _tempAttributes;

        /// <summary>
        /// Die Datenbank-Id.
        /// </summary>
        private GDbId _setupDbId;

        /// <summary>
        /// Die Id des StorageEngines.
        /// </summary>
        private GStorageEngineId _lockId;

        /// <summary>
        /// Der Punkt-Guid.
        /// </summary>
        private GUniqueId _guidId;

        /// <summary>
        /// Die Bezeichnung. Nicht immer gesetzt.
        /// </summary>
        private string _externId;

        /// <summary>
        /// der Zeitpunkt der letztmaligen Änderung.
        /// </summary>
        private DateTime _updateTime;

        /// <summary>
        /// der Zeitpunkt der Generierung.
        /// </summary>
        private DateTime _generateTime;

        /// <summary>
        /// der Zeitpunkt der Speicherung.
        /// </summary>
        private DateTime _timeStored;

        /// <summary>
        /// Initialisiert eine neue Instanz.
        /// </summary>
        /// <param name="flags">der Konstruktor-Argumente.</param>
        public GDataObject(CreationOptions flags = CreationOptions.None)
        {
            // A creation time is set only when the NoGenerateTime flag is absent. With the flag,
            // the modification time stays at default(DateTime).
            if ((flags & CreationOptions.NoGenerateTime) == CreationOptions.None)
            {
                // Stamps local time, which becomes the modification time.
                this.SetModifiedAt(DateTime.Now);
            }

            // The storage index is not serialized, so it is always given a defined starting value.
            this.SetStorageLocation(StorageIndex.Invalid);

            // Every new object starts with a fresh point id rather than null.
            this.SetPntId(new GPntId());
        }

        /// <summary>
        /// konstruiert eine Kopie des Argumentes.
        /// </summary>
        /// <param name="argDataObject">Ein GDataObject.</param>
        public GDataObject(GDataObject argDataObject)
        {
            // A null source is rejected before any field is read.
            if (argDataObject == null)
            {
                throw new ArgumentNullException(AppResources.Error_0048ParAssertNull1);
            }

            this.SetUniqueId(argDataObject.UniqueId());

            this.SetAttributes(argDataObject.GetAttributes());

            if (argDataObject.PntId() != null)
            {
                // Copies through GetPointId instead of sharing the source's id object.
                this.SetPntId(argDataObject.PntId().GetPointId());
            }

            if (argDataObject.GetCode() != null)
            {
                // The code is cloned so that changes to the copy's code do not reach the source.
                this.SetPntCode(argDataObject.GetCode().Clone());
            }

            // Reads the field directly, so a null note stays null instead of becoming an empty
            // string.
            this._note = argDataObject._note;
            // The database id is cloned as well. GetDbId is called without a null check, so the
            // source must have a database id.
            this.SetDbId(argDataObject.GetDbId().Clone());
            this.SetModifiedAt(argDataObject.GetModifiedAt());

            this.SetGeometry(argDataObject.Geometry());
            // GetType here is the hiding member that returns the point type, not Object.GetType.
            this.SetPntType(argDataObject.GetType());

            this.SetStorageLocation(argDataObject.GetStorageLocation());
            // Runtime attributes, including Disabled, are copied too, so a disabled source gives a
            // disabled copy.
            this.SetTemporaryAttributes(argDataObject.TemporaryAttributes());
            this.SetStorageEngineId(argDataObject.GetEngineId());
            this.SetCreatedAt(argDataObject.GetCreatedAt());
            // The stored timestamp comes from GetObserved and goes into SetRetiredAt, the two
            // accessors of the same field.
            this.SetRetiredAt(argDataObject.GetObserved());
        }

        /// <summary>
        /// Id des Punktes.
        /// </summary>
        /// <returns>der Wert.</returns>
        public GPntId PntId()
        {
            return this._pntId;
        }

        /// <summary>
        /// Setzt die Id des Punktes.
        /// </summary>
        /// <param name="id">der neue Wert.</param>
        public void SetPntId(GPntId id)
        {
            this._pntId = id;
        }

        /// <summary>
        /// der Punktcode.
        /// </summary>
        /// <returns>der Punktcode, nie null.</returns>
        public GPntCode GetCode()
        {
            // A missing code is replaced with GPntCode.Empty and cached in the field, so this
            // getter never returns null.
            if (this._pntCode == null)
            {
                this._pntCode = GPntCode.Empty;
            }

            return this._pntCode;
        }

        /// <summary>
        /// Setzt den Punktcode.
        /// </summary>
        /// <param name="code">der neue Wert.</param>
        public void SetPntCode(GPntCode code)
        {
            this._pntCode = code;
        }

        /// <summary>
        /// Gibt den Kodierschlüssel in der internen Repräsentation zurück.
        /// </summary>
        /// <returns>der Kodierschlüssel.</returns>
        public GPntCode GetCodeAlt()
        {
            // Returns the same object as GetCode.
            return this.GetCode();
        }

        /// <summary>
        /// Gibt die Notiz-Zeichenkette zurück.
        /// </summary>
        /// <returns>der Wert, nie null.</returns>
        public string GetNote()
        {
            // Null is reported as an empty string. The field itself stays null.
            if (this._note == null)
            {
                return string.Empty;
            }

            return this._note;
        }

        /// <summary>
        /// Setzt die Note-Zeichenkette.
        /// </summary>
        /// <param name="note">der neue Wert.</param>
        public void SetNote(string note)
        {
            this._note = note;
        }

        /// <summary>
        /// der Punkttype.
        /// </summary>
        /// <returns>der Punkttype.</returns>
        public new GPntType GetType()
        {
            return this._ntype;
        }

        /// <summary>
        /// setzt den Punkttype.
        /// </summary>
        /// <param name="type">der neue Wert.</param>
        public void SetPntType(GPntType type)
        {
            this._ntype = type;
        }

        /// <summary>
        /// Gibt die Aussage wieder ob ein Punkttyp gesetzt ist.
        /// </summary>
        /// <returns>true wenn ja.</returns>
        public bool IsPntTypeFlagged()
        {
            // Defers to the point type's own HasValue.
            return this.GetType().HasValue();
        }

        /// <summary>
        /// Gibt die Aussage wieder ob der Punkt für Berechnungsvorgänge verwendet wird.
        /// </summary>
        /// <returns>true wenn aktiv.</returns>
        public bool IsEnabled()
        {
            // Enabled is the absence of the runtime Disabled flag, so the default of no flags
            // means enabled.
            return !this.HasTemporaryAttribute(DataObjectTemporaryAttributes.Disabled);
        }

        /// <summary>
        /// Setzt ob dieser Punkt verwendet wird.
        /// </summary>
        /// <param name="value">der neue Wert.</param>
        public void SetEnabled(bool value)
        {
            // The flag is inverted: SetEnabled(true) clears Disabled.
            this.SetTemporaryAttribute(DataObjectTemporaryAttributes.Disabled, !value);
        }

        /// <summary>
        /// Gibt die Aussage wieder ob der Punkt als deactivated markiert ist.
        /// </summary>
        /// <returns>true wenn deaktiviert.</returns>
        public bool IsLocked()
        {
            // This reports the Deactivated flag, not the Locked flag.
            return this.HasAttribute(DataObjectAttributes.Deactivated);
        }

        /// <summary>
        /// De/acivates this point.
        /// </summary>
        /// <param name="value">der neue Wert.</param>
        public void SetDeactivated(bool value)
        {
            this.SetAttribute(DataObjectAttributes.Deactivated, value);
        }

        /// <summary>
        /// Gibt die Aussage wieder ob der Punkt als deleted markiert ist.
        /// </summary>
        /// <returns>true wenn deleted.</returns>
        public bool IsDeleted()
        {
            return this.HasAttribute(DataObjectAttributes.Deleted);
        }

        /// <summary>
        /// Setzt den deleted-state des Punktes.
        /// </summary>
        /// <param name="value">der neue Wert.</param>
        public void SetDeleted(bool value)
        {
            this.SetAttribute(DataObjectAttributes.Deleted, value);
        }

        /// <summary>
        /// Gibt die Aussage wieder ob der Punkt für die De/Serialisation gedacht ist.
        /// </summary>
        /// <returns>true wenn ja.</returns>
        public bool IsTemporary()
        {
            // Depends on a database id being present. The result comes from GDbId.IsValid.
            return this.GetDbId().IsValid();
        }

        /// <summary>
        /// Liefert die Geometrie.
        /// </summary>
        /// <returns>die Geometrie.</returns>
        public IFileLocator Geometry()
        {
            return this._pntState;
        }

        /// <summary>
        /// Setzt die Geometrie.
        /// </summary>
        /// <param name="stat">der neue Wert.</param>
        public void SetGeometry(IFileLocator stat)
        {
            this._pntState = stat;
        }

        /// <summary>
        /// Liefert den Storage-Index.
        /// </summary>
        /// <returns>der Storage-Index.</returns>
        public StorageIndex GetStorageIndex()
        {
            return GetStorageLocation();
        }

        public StorageIndex GetStorageLocation()
        {
            return this._storageIndex;
        }

        /// <summary>
        /// Setzt den Speicherausdruck.
        /// </summary>
        /// <param name="storage">der neue Wert.</param>
        public void SetStorageLocation(StorageIndex storage)
        {
            this._storageIndex = storage;
        }

        /// <summary>
        /// Gibt die Aussage wieder ob der Punkte fixiert ist.
        /// </summary>
        /// <returns>true wenn gesperrt.</returns>
        public bool IsFixed()
        {
            // This reports the Locked flag, which SetLocked sets.
            return this.HasAttribute(DataObjectAttributes.Locked);
        }

        /// <summary>
        /// Setzt die Aussage über den Lock-Zustand.
        /// </summary>
        /// <param name="value">der neue Wert.</param>
        public void SetLocked(bool value)
        {
            this.SetAttribute(DataObjectAttributes.Locked, value);
        }

        /// <summary>
        /// Gibt die Aussage wieder ob der Punkt selektiert ist.
        /// </summary>
        /// <returns>true wenn ausgewählt.</returns>
        public bool IsSelected
        {
            get
            {
                return this.HasAttribute(DataObjectAttributes.Selected);
            }

            set
            {
                this.SetAttribute(DataObjectAttributes.Selected, value);
            }
        }

        /// <summary>
        /// Gibt die Aussage wieder ob der Punkt als Gerätestandpunkt verwendet wird.
        /// </summary>
        /// <returns>true wenn ein Gerätestandort.</returns>
        public bool IsStationPoint()
        {
            // True when the Station attribute is set, through the Station filter.
            return this.MatchesFilter(AttributeFilter.Station);
        }

        /// <summary>
        /// Setzt den Punkt als Gerätestandpunkt. Beim Setzen wird das Attribut <see cref="DataObjectAttributes.Orientation"/>.
        /// deaktiviert.
        /// </summary>
        /// <param name="value">der Wert.</param>
        public void SetStation(bool value)
        {
            // Station and orientation exclude each other. Only setting Station clears Orientation,
            // and clearing Station leaves Orientation unchanged.
            this.SetAttribute(DataObjectAttributes.Station, value);

            // Der Gerätestandort schließt die Verwendung einer Orientierungsachse aus.
            if (value)
            {
                this.SetAttribute(DataObjectAttributes.Orientation, false);
            }
        }

        /// <summary>
        /// Gibt die Aussage wieder ob der Punkt als Orientierungspunkt verwendet wird.
        /// </summary>
        /// <returns>true wenn Orientierungspunkt.</returns>
        public bool IsOrientationPoint()
        {
            // True when the Orientation attribute is set, through the Orientation filter.
            return this.MatchesFilter(AttributeFilter.Orientation);
        }

        /// <summary>
        /// Setzt den Punkt als Orientierungspunkt. Beim Setzen wird 
        /// das Attribut <see cref="DataObjectAttributes.Station"/> deaktiviert.
        /// </summary>
        /// <param name="value">der Wert.</param>
        public void SetOrientation(bool value)
        {
            // Setting Orientation clears Station. Clearing Orientation leaves Station unchanged.
            this.SetAttribute(DataObjectAttributes.Orientation, value);

            // Die Orientierungsachse schließt den Gerätestandort aus.
            if (value)
            {
                this.SetAttribute(DataObjectAttributes.Station, false);
            }
        }

        /// <summary>
        /// Gibt die Aussage wieder ob der Punkt weder Gerätestandpunkt noch Orientierungspunkt ist.
        /// </summary>
        /// <returns>true wenn ja.</returns>
        public bool HasNoStationOrientation()
        {
            return !this.IsStationPoint() && !this.IsOrientationPoint();
        }

        /// <summary>
        /// Schaltet die Attribute Gerätestandpunkt und Orientierungspunkt ab.
        /// </summary>
        /// <param name="value">der Wert.</param>
        public void ClearStationOrientation(bool value)
        {
            // With false nothing changes. Only true clears both roles.
            if (value)
            {
                this.SetAttribute(DataObjectAttributes.Station, false);
                this.SetAttribute(DataObjectAttributes.Orientation, false);
            }
        }

        /// <summary>
        /// Gibt die Aussage wieder ob der Punkt ein Auxiliary-Punkt ist.
        /// </summary>
        /// <returns>true wenn ja.</returns>
        public bool IsAuxiliary()
        {
            // Any overlapping bit counts here, unlike HasAttribute, which needs every bit of the
            // argument.
            return (this.GetAttributes() & DataObjectAttributes.Auxiliary) != 0;
        }

        /// <summary>
        /// Setzt den Punkt als Aux-Point.
        /// </summary>
        /// <param name="arg">der neue Wert.</param>
        public void SetAuxiliary(bool arg)
        {
            this.SetAttribute(DataObjectAttributes.Auxiliary, arg);
        }

        /// <summary>
        /// Gibt den Wert des Hightlight-Attributes wieder.
        /// </summary>
        /// <returns>Highlight-Wert.</returns>
        public bool IsHighlighted()
        {
            return (this.GetAttributes() & DataObjectAttributes.Highlighted) != 0;
        }

        /// <summary>
        /// Setzt den Highlight-Wert.
        /// </summary>
        /// <param name="arg">der Highlight-Wert.</param>
        public void SetHighlighted(bool arg)
        {
            this.SetAttribute(DataObjectAttributes.Highlighted, arg);
        }

        /// <summary>
        /// Gibt die Aussage wieder ob der Punkt eine Änderung im Vergleich zu einer vorhandenen Entität aufweist.
        /// </summary>
        /// <returns>true wenn eine Änderung gegenüber der vorhandenen Entität festzustellen ist.</returns>
        public bool IsChangedAgainstDb()
        {
            return this.HasAttribute(DataObjectAttributes.ChangedAgainstDb);
        }

        /// <summary>
        /// Setzt die für die Identifizierung der Änderung im Vergleich zu einer vorhandenen Entität.
        /// </summary>
        /// <param name="value">Der neue Wert.</param>
        public void SetChangedAgainstDb(bool value)
        {
            this.SetAttribute(DataObjectAttributes.ChangedAgainstDb, value);
        }

        /// <summary>
        /// Liefert die Attribute.
        /// </summary>
        /// <returns>die Attribute.</returns>
        public DataObjectAttributes GetAttributes()
        {
            return this._attributes;
        }

        /// <summary>
        /// Setzt die Attribute.
        /// </summary>
        /// <param name="attrib">die neuen Attribute.</param>
        public void SetAttributes(DataObjectAttributes attrib)
        {
            this._attributes = attrib;
        }

        /// <summary>
        /// Liefert die aktuellen Laufzeitattribute.
        /// </summary>
        /// <returns>die Attribute.</returns>
        public DataObjectTemporaryAttributes TemporaryAttributes()
        {
            return this._tempAttributes;
        }

        /// <summary>
        /// Setzt die Attribute.
        /// </summary>
        /// <param name="attrib">die neuen Attribute.</param>
        public void SetTemporaryAttributes(DataObjectTemporaryAttributes attrib)
        {
            this._tempAttributes = attrib;
        }

        /// <summary>
        /// Liefert die Datenbank-Id.
        /// </summary>
        /// <returns>die Datenbank-Id.</returns>
        public GDbId GetDbId()
        {
            return this._setupDbId;
        }

        /// <summary>
        /// Setzt die Datenbank-Id.
        /// </summary>
        /// <param name="setdex">der neue Wert.</param>
        public void SetDbId(GDbId setdex)
        {
            this._setupDbId = setdex;
        }

        /// <summary>
        /// Liefert die Id des Speicherverwaltungssystems.
        /// </summary>
        /// <returns>die Id des Speichermonitors.</returns>
        public GStorageEngineId GetEngineId()
        {
            return this._lockId;
        }

        /// <summary>
        /// Setzt die Id des Speicherverwaltungssystems.
        /// </summary>
        /// <param name="id">der neue Wert.</param>
        public void SetStorageEngineId(GStorageEngineId id)
        {
            this._lockId = id;
        }

        /// <summary>
        /// Gibt die eindeutige Punkt-Id wieder.
        /// </summary>
        /// <returns>die interne Id.</returns>
        public GUniqueId UniqueId()
        {
            return this._guidId;
        }

        /// <summary>
        /// Setzt die eindeutige Punkt-Id.
        /// </summary>
        /// <param name="id">der neue Wert.</param>
        public void SetUniqueId(GUniqueId id)
        {
            this._guidId = id;
        }

        /// <summary>
        /// Gibt die Bezeichnung wieder.
        /// </summary>
        /// <returns>die Bezeichnung.</returns>
        public string Label()
        {
            return this._externId;
        }

        /// <summary>
        /// Setzt die Bezeichnung.
        /// </summary>
        /// <param name="label">der neue Wert.</param>
        public void SetLabel(string label)
        {
            this._externId = label;
        }

        /// <summary>
        /// Gibt die Zeitmarke der Generierung wieder.
        /// </summary>
        /// <returns> die Zeitmarke.</returns>
        public DateTime GetCreatedAt()
        {
            return this._generateTime;
        }

        /// <summary>
        /// Setzt die Zeitmarke der Generierung.
        /// </summary>
        /// <param name="time">die Zeitmarke.</param>
        public void SetCreatedAt(DateTime time)
        {
            this._generateTime = time;
        }

        /// <summary>
        /// Gibt den Zeitpunkt der letztmaligen Änderung wieder.
        /// </summary>
        /// <returns>die Zeitmarke.</returns>
        public DateTime GetModifiedAt()
        {
            return this._updateTime;
        }

        /// <summary>
        /// Setzt den Zeitpunkt der letztmaligen Änderung.
        /// </summary>
        /// <param name="time">die Zeitmarke.</param>
        public void SetModifiedAt(DateTime time)
        {
            this._updateTime = time;
        }

        /// <summary>
        /// Gibt die Zeitmarke der Speicherung wieder.
        /// </summary>
        /// <returns>die Zeitmarke.</returns>
        public DateTime GetObserved()
        {
            return this._timeStored;
        }

        /// <summary>
        /// Setzt die Zeitmarke der Speicherung.
        /// </summary>
        /// <param name="time">die Zeitmarke.</param>
        public void SetRetiredAt(DateTime time)
        {
            this._timeStored = time;
        }

        /// <summary>
        /// Liefert eine Kopie dieser Instanz.
        /// </summary>
        /// <returns>Unspecific kopierte Instanz.</returns>
        public GDataObject GetTypedItem()
        {
            // The copy comes from the subclass's CreateInstance, so the concrete type is kept.
            return this.CreateInstance();
        }

        /// <summary>
        /// Setzt den Zeitpunkt der Speicherung auf "Jetzt" und markiert die Änderung gegenüber der Datenbank.
        /// </summary>
        public void MarkChanged()
        {
            // Stamps the storage time with local time and also flags the object as differing from
            // the database.
            this.SetRetiredAt(DateTime.Now);
            this.SetChangedAgainstDb(true);
        }

        /// <summary>
        /// Gibt die Aussage wieder ob die Zeitmarke gesetzt ist.
        /// </summary>
        /// <param name="time">die Zeitmarke.</param>
        /// <returns>true wenn ja.</returns>
        public static bool IsValidDate(DateTime time)
        {
            // Any year up to 1910 counts as not set, which includes default(DateTime) (year 1).
            return time.Year > 1910;
        }

        /// <summary>
        /// setzt die Db-Id auf den Wert: unset.
        /// </summary>
        public void ClearDbId()
        {
            // Resets the database id to its default, unset value.
            this.SetDbId(default(GDbId));
        }

        /// <summary>
        /// Prüft ob das Argument im internen Attribut enthalten ist.
        /// </summary>
        /// <param name="attrib">der zu überprüfendes Attribut.</param>
        /// <returns>true wenn gesetzt.</returns>
        public bool HasAttribute(DataObjectAttributes attrib)
        {
            // Every bit of the argument must be set. For example, Station|Orientation needs both
            // flags, and None always gives true.
            return (this.GetAttributes() & attrib) == attrib;
        }

        /// <summary>
        /// Prüft ob das Argument im internen Attribut enthalten ist.
        /// </summary>
        /// <param name="attrib">der zu überprüfendes Attribut.</param>
        /// <returns>true wenn gesetzt.</returns>
        public bool HasTemporaryAttribute(DataObjectTemporaryAttributes attrib)
        {
            // Same rule as HasAttribute: every given runtime bit must be present.
            return (this.TemporaryAttributes() & attrib) == attrib;
        }

        /// <summary>
        /// Prüft ob das Argument im internen Attribut enthalten ist.
        /// </summary>
        /// <param name="type">der Typ.</param>
        /// <returns>true wenn ja.</returns>
        public bool MatchesFilter(AttributeFilter type)
        {
            // Unknown never matches. This check is needed because the empty mask built below would
            // otherwise match every object.
            if (type == AttributeFilter.Unknown)
            {
                return false;
            }

            var s = DataObjectAttributes.None;

            if ((type & AttributeFilter.Station) != 0)
            {
                s |= DataObjectAttributes.Station;
            }

            if ((type & AttributeFilter.Orientation) != 0)
            {
                s |= DataObjectAttributes.Orientation;
            }

            // A filter that holds both Station and Orientation needs both attributes. A filter
            // with neither bit gives None, which always matches.
            if (this.HasAttribute(s))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Prüft ob die beiden Punkte dieselbe Id des Speicherverwaltungssystems haben.
        /// </summary>
        /// <param name="obj">der zu überprüfende Punkt.</param>
        /// <returns>true wenn gleich.</returns>
        public bool HasSameStorageEngineId(IPointData obj)
        {
            if (obj == null)
            {
                Logger.Log(AppResources.Error_0047NullObjectNotValid);

                return false;
            }

            // An invalid engine id on either side is logged and reported as different.
            if (!this.GetEngineId().IsValid() || !obj.GetEngineId().IsValid())
            {
                Logger.Log(AppResources.Error_0046IllegalSetup);

                return false;
            }

            // The ids are compared by their long values.
            return (long)this.GetEngineId() == (long)obj.GetEngineId();
        }

        /// <summary>
        /// Setzt Attribute.
        /// </summary>
        /// <param name="attrib">das Attribut oder die Attribute.</param>
        /// <param name="onOff">true: einschalten.<br/>
        /// false: ausschalteb.<br/>
        /// null: keine Änderung.
        /// </param>
        public void SetAttribute(DataObjectAttributes attrib, bool? onOff)
        {
            // The nullable flag gives three cases: true sets the bits, false clears them, and null
            // leaves the attributes unchanged.
            if (onOff == true)
            {
                this.SetAttributes(this.GetAttributes() | attrib);
            }
            else if (onOff == false)
            {
                // Clears only the given bits by masking through int, so every other attribute is
                // kept.
                this.SetAttributes((DataObjectAttributes)((int)this.GetAttributes() & ~(int)attrib));
            }
        }

        /// <summary>
        /// Setzt Attribute.
        /// </summary>
        /// <param name="attrib">das Attribut oder die Attribute.</param>
        /// <param name="onOff">true: einschalten.<br/>
        /// false: ausschalteb.<br/>
        /// null: keine Änderung.
        /// </param>
        public void SetTemporaryAttribute(DataObjectTemporaryAttributes attrib, bool? onOff)
        {
            if (onOff == true)
            {
                this.SetTemporaryAttributes(this.TemporaryAttributes() | attrib);
            }
            else if (onOff == false)
            {
                // Runtime flags are cleared with the same int mask, so other runtime flags are
                // kept.
                this.SetTemporaryAttributes((DataObjectTemporaryAttributes)((int)this.TemporaryAttributes() & ~(int)attrib));
            }
        }

        /// <summary>
        /// Setzt Attribute.
        /// </summary>
        /// <param name="attrib">das Attribut oder die Attribute.</param>
        public void AddAttribute(DataObjectAttributes attrib)
        {
            this.SetAttribute(attrib, true);
        }

        /// <summary>
        /// Setzt einzelne Flags.
        /// </summary>
        /// <param name="attrib">das Attribut.</param>
        public void AddTemporaryAttribute(DataObjectTemporaryAttributes attrib)
        {
            this.SetTemporaryAttribute(attrib, true);
        }

        /// <summary>
        /// Setzt eines oder alle Attribute auf inaktiv.
        /// </summary>
        /// <param name="attrib">das Attribut oder die Attribute.</param>
        public void RemoveAttribute(DataObjectAttributes attrib)
        {
            this.SetAttribute(attrib, false);
        }

        /// <summary>
        /// Setzt einzelne Flags zurück.
        /// </summary>
        /// <param name="attrib">das Attribut.</param>
        public void RemoveTemporaryAttribute(DataObjectTemporaryAttributes attrib)
        {
            this.SetTemporaryAttribute(attrib, false);
        }

        /// <summary>
        /// Gibt die Aussage wieder ob der Punkt eine Hilfscodierung enthält.
        /// </summary>
        /// <returns>true wenn vorhanden.</returns>
        public bool IsPntCodeValid()
        {
            // The result comes from GPntCode.IsPvtReference on the never-null code.
            return GPntCode.IsPvtReference(this.GetCode());
        }

        /// <summary>
        /// Löscht den Punktcode.
        /// </summary>
        public void ClearPntCode()
        {
            // Replaces the code with a new instance, so code objects shared with other points are
            // not changed.
            this.SetPntCode(new GPntCode());
        }

        /// <summary>
        /// Setzt den Punktcode aus einer Zeichenkette.
        /// </summary>
        /// <param name="code">der neue String.</param>
        public void SetPntCodeFromString(string code)
        {
            // Uses the explicit string-to-GPntCode conversion.
            this.SetPntCode((GPntCode)code);
        }

        /// <summary>
        /// Gibt die Aussage wieder ob eine Notiz vorhanden ist.
        /// </summary>
        /// <returns>true wenn vorhanden.</returns>
        public bool HasNote2()
        {
            // GetNote never returns null, so only an empty note counts as missing. A
            // whitespace-only note counts as present.
            return !string.IsNullOrEmpty(this.GetNote());
        }

        /// <summary>
        /// Fügt eine neue Notiz hinzu.
        /// </summary>
        /// <param name="mess">die Nachricht.</param>
        /// <param name="delim">der primäre Trenner.</param>
        public void AppendNote(string mess, string delim)
        {
            // A null message is ignored. An empty message is also ignored, because every note
            // contains the empty string.
            if (mess == null)
            {
                return;
            }

            // The check is a substring match, so "A" is not added to the note "AB".
            if (this.GetNote().Contains(mess))
            {
                return;
            }

            // A blank or whitespace-only note is replaced rather than extended, so no delimiter is
            // added at the start.
            if (string.IsNullOrWhiteSpace(this.GetNote()))
            {
                this.SetNote(mess);
            }
            else
            {
                // For example, the note "A" with delimiter "; " and message "B" becomes "A; B".
                this.SetNote(this.GetNote() + delim + mess);
            }
        }

        /// <inheritdoc/>
        IKeyedItem IPointData.GetId()
        {
            // The interface's GetId returns the point id.
            return this.PntId();
        }

        /// <summary>
        /// Implementiert eine differenzierte Kopier-Methode für die Vererbungshierarchie.
        /// </summary>
        /// <returns>GDataObject.</returns>
        public abstract GDataObject CreateInstance();
    }
}
