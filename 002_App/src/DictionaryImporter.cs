/*
 * Downloads two zipped CSV tables, builds a set of dictionary files from them, and installs those
 * files in place of the application's current dictionaries, rolling back on failure.
 * EnsureDictionaries drives the sequence. DownloadDictionaries fetches and unpacks both archives
 * into one temporary subdirectory, and BuildDictionaries reads the territory and offices tables
 * there and writes each derived RecordTable back into that directory. CollectCurrentDictionaries
 * then releases the installed files, InstallDictionaries copies the new ones to the installed
 * paths, and VerifyDictionaryVersion checks the result. Each install stage reports success through
 * the IsEnabled flag of a ListingGroup, and ChangeRollback.Revert is given that group's items when
 * a later step fails.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using Zalsatra.Core.Io;

public static class DictionaryImporter
{
    /// <summary>
    /// Address of the archive that holds the territory table; DownloadDictionaries fetches it
    /// first.
    /// </summary>
    private static string primaryDataUrl = CacheDecoder.LookupString(1405713100);

    /// <summary>
    /// Address of the archive that holds the offices table, fetched after the primary one into the
    /// same directory.
    /// </summary>
    private static string secondaryDataUrl = CacheDecoder.LookupString(1405712998);

    /// <summary>
    /// Returns null when Load reports failure, so callers get either a loaded document or null.
    /// </summary>
    public static CsvDocument OpenTable(GPathName path)
    {
        CsvDocument document = new CsvDocument(CacheDecoder.LookupString(1405712768));
        if (!document.Load(path))
        {
            return null;
        }

        return document;
    }

    /// <summary>
    /// Turns the territory and offices tables into dictionary tables in targetDirectory through
    /// seven WriteFile calls. Columns are located by header name up front, and IndexOfHeader gives
    /// a negative index for a missing header. Only the cadastral code and office code columns are
    /// checked here. Returns true only after the last file is written. Exceptions are caught below
    /// when the catch filter allows, which shows an error and returns false.
    /// </summary>
    private static bool BuildDictionaries(GPathName territoryFile, GPathName officesFile, PathName targetDirectory)
    {
        Logger.WriteLog(CacheDecoder.LookupString(1405712792), null);
        using (new ExecutionScope())
        {
            try
            {
                CsvDocument territory = OpenTable(territoryFile);
                // A header that is not found yields a negative index; only the two columns tested
                // below are guarded against that.
                int regionCodeColumn = territory.IndexOfHeader(CacheDecoder.LookupString(1405712844));
                int regionNameColumn = territory.IndexOfHeader(CacheDecoder.LookupString(1405712835));
                int districtCodeColumn = territory.IndexOfHeader(CacheDecoder.LookupString(1405712684));
                int districtNameColumn = territory.IndexOfHeader(CacheDecoder.LookupString(1405712700));
                int municipalityCodeColumn = territory.IndexOfHeader(CacheDecoder.LookupString(1405712654));
                int municipalityNameColumn = territory.IndexOfHeader(CacheDecoder.LookupString(1405712669));
                int cadastralCodeColumn = territory.IndexOfHeader(CacheDecoder.LookupString(1405712750));
                int cadastralNameColumn = territory.IndexOfHeader(CacheDecoder.LookupString(1405712739));
                int numberColumn = territory.IndexOfHeader(CacheDecoder.LookupString(1405712754));
                int numberSeriesColumn = territory.IndexOfHeader(CacheDecoder.LookupString(1405712704));
                int officeCodeColumn = territory.IndexOfHeader(CacheDecoder.LookupString(1405712723));

                Logger.WriteLog(CacheDecoder.LookupString(1405712572) + officesFile?.ToString(), null);
                CsvDocument offices = OpenTable(officesFile);
                int unitCodeColumn = offices.IndexOfHeader(CacheDecoder.LookupString(1405712517));
                int unitAbbreviationColumn = offices.IndexOfHeader(CacheDecoder.LookupString(1405712543));
                int unitTypeColumn = offices.IndexOfHeader(CacheDecoder.LookupString(1405712621));
                int unitNameColumn = offices.IndexOfHeader(CacheDecoder.LookupString(1405712636));
                int unitShortNameColumn = offices.IndexOfHeader(CacheDecoder.LookupString(1405712624));
                int unitEmailColumn = offices.IndexOfHeader(CacheDecoder.LookupString(1405712605));
                int unitRegionColumn = offices.IndexOfHeader(CacheDecoder.LookupString(1405712593));

                // All six tables are constructed with the same argument.
                RecordTable<CadastralRecord> cadastralAreas = new RecordTable<CadastralRecord>(CacheDecoder.LookupString(1405712421));
                // Without a cadastral code or office code column there is nothing to build, so the
                // method stops before writing any file.
                if (cadastralCodeColumn < 0 || officeCodeColumn < 0)
                {
                    return false;
                }

                // One output row per territory row, with no de-duplication, unlike the tables that
                // follow.
                for (int i = 0; i < territory.GetRowCount(); i++)
                {
                    CadastralRecord cadastral = new CadastralRecord();
                    cadastral.CadastralCode = territory.GetCell(i, cadastralCodeColumn);
                    cadastral.OfficeCode = territory.GetCell(i, officeCodeColumn);
                    cadastralAreas.AddRow(cadastral);
                }

                // Each table is sorted before it is written.
                cadastralAreas.SortRows();
                cadastralAreas.WriteFile(targetDirectory.Combine(new PathSegment(CacheDecoder.LookupString(1405713042))));

                // RegionRecord rows are keyed on the territory district code column. A row is
                // added only the first time a non-blank code appears, so later rows with the same
                // code are skipped along with their names.
                RecordTable<RegionRecord> regions = new RecordTable<RegionRecord>(CacheDecoder.LookupString(1405712421));
                for (int i = 0; i < territory.GetRowCount(); i++)
                {
                    RegionRecord region = new RegionRecord();
                    region.Code = territory.GetCell(i, districtCodeColumn);
                    if (!string.IsNullOrWhiteSpace(region.Code) && regions.FindRow(existing => existing.Code == region.Code) == null)
                    {
                        region.Name = territory.GetCell(i, districtNameColumn);
                        region.CountryCode = territory.GetCell(i, regionCodeColumn);
                        // The first two characters of the code become RegionCode; for example, a
                        // code of 3201 gives 32.
                        region.RegionCode = region.Code.Substring(0, 2);
                        regions.AddRow(region);
                    }
                }

                regions.SortRows();
                regions.WriteFile(targetDirectory.Combine(new PathSegment(CacheDecoder.LookupString(1405713073))));

                // CodeRecord rows are de-duplicated on the integer parsed from the region code
                // column, and the first row for each code supplies the name.
                RecordTable<CodeRecord> codes = new RecordTable<CodeRecord>(CacheDecoder.LookupString(1405712421));
                for (int i = 0; i < territory.GetRowCount(); i++)
                {
                    CodeRecord code = new CodeRecord();
                    code.Code = RecordFormat.ParseInt(territory.GetCell(i, regionCodeColumn));
                    if (codes.FindRow(existing => existing.Code == code.Code) == null)
                    {
                        code.Name = territory.GetCell(i, regionNameColumn);
                        codes.AddRow(code);
                    }
                }

                codes.SortRows();
                codes.WriteFile(targetDirectory.Combine(new PathSegment(CacheDecoder.LookupString(1405713026))));

                // DistrictRecord rows are keyed on the parsed municipality code; PeriodCode keeps
                // the district code of the first territory row seen for that municipality.
                RecordTable<DistrictRecord> districts = new RecordTable<DistrictRecord>(CacheDecoder.LookupString(1405712421));
                for (int i = 0; i < territory.GetRowCount(); i++)
                {
                    DistrictRecord district = new DistrictRecord();
                    district.Code = RecordFormat.ParseInt(territory.GetCell(i, municipalityCodeColumn));
                    if (districts.FindRow(existing => existing.Code == district.Code) == null)
                    {
                        district.Name = territory.GetCell(i, municipalityNameColumn);
                        district.PeriodCode = territory.GetCell(i, districtCodeColumn);
                        districts.AddRow(district);
                    }
                }

                districts.SortRows();
                districts.WriteFile(targetDirectory.Combine(new PathSegment(CacheDecoder.LookupString(1405713058))));

                // Office rows are not de-duplicated. Each row's region column text is matched by
                // exact name, first against the names stored in regions and then against those in
                // codes.
                RecordTable<OrganizationUnit> units = new RecordTable<OrganizationUnit>(CacheDecoder.LookupString(1405712421));
                for (int i = 0; i < offices.GetRowCount(); i++)
                {
                    OrganizationUnit unit = new OrganizationUnit();
                    unit.Code = RecordFormat.ParseInt(offices.GetCell(i, unitCodeColumn));
                    unit.Abbreviation = offices.GetCell(i, unitAbbreviationColumn);
                    unit.UnitType = offices.GetCell(i, unitTypeColumn);
                    unit.Name = offices.GetCell(i, unitNameColumn);
                    unit.Email = offices.GetCell(i, unitEmailColumn);
                    unit.ShortName = offices.GetCell(i, unitShortNameColumn);
                    string regionName = offices.GetCell(i, unitRegionColumn);
                    // A match in regions fills both DistrictCode and CountryCode from that row.
                    RegionRecord region = regions.FindRow(existing => existing.Name == regionName);
                    if (region != null)
                    {
                        unit.DistrictCode = region.Code;
                        unit.CountryCode = region.CountryCode;
                    }
                    else
                    {
                        // Fallback: CountryCode becomes the integer code as text, so 14 becomes
                        // "14", and DistrictCode stays unset. With no match in either table, both
                        // stay null.
                        CodeRecord code = codes.FindRow(existing => existing.Name == regionName);
                        unit.CountryCode = code != null ? code.Code.ToString() : null;
                    }

                    units.AddRow(unit);
                }

                units.SortRows();
                units.WriteFile(targetDirectory.Combine(new PathSegment(CacheDecoder.LookupString(1405713069))));

                // Each address row copies one territory row, with the cadastral code parsed to an
                // integer as its Code.
                RecordTable<AddressRecord> addresses = new RecordTable<AddressRecord>(CacheDecoder.LookupString(1405712421));
                for (int i = 0; i < territory.GetRowCount(); i++)
                {
                    AddressRecord address = new AddressRecord();
                    address.Code = RecordFormat.ParseInt(territory.GetCell(i, cadastralCodeColumn));
                    address.RegionCode = territory.GetCell(i, regionCodeColumn);
                    address.DistrictCode = territory.GetCell(i, municipalityCodeColumn);
                    address.Name = territory.GetCell(i, cadastralNameColumn);
                    address.Number = territory.GetCell(i, numberColumn);
                    address.NumberSeries = territory.GetCell(i, numberSeriesColumn);
                    addresses.AddRow(address);
                }

                addresses.SortRows();
                addresses.WriteFile(targetDirectory.Combine(new PathSegment(CacheDecoder.LookupString(1405713246))));
                // The same rows are re-sorted by the named column and written again to a second
                // target, which holds them in that order.
                addresses.SortByColumnName(CacheDecoder.LookupString(1405712636));
                addresses.WriteFile(targetDirectory.Combine(new PathSegment(CacheDecoder.LookupString(1405713225))));
                Logger.WriteLog(CacheDecoder.LookupString(1405712446), null);
                return true;
            }
            catch (Exception exception) when (!AppState.DisabledFeatures.Enabled)
            {
                // Reached only while AppState.DisabledFeatures.Enabled is false; otherwise the
                // exception propagates to the caller.
                AppHost.ShowErrorMessage(LogLevel3.Error, ErrorMessages2.GetMessage43(), string.Empty, exception, MessageOptions.None);
                return false;
            }
        }
    }

    /// <summary>
    /// Extracts the first archive entry whose full name ends with a fixed suffix, compared ignoring
    /// case, and returns its path. Returns null when no entry matches, and later matching entries
    /// are never extracted. Only the entry's file name is kept, so directory parts inside the
    /// archive are dropped and the file lands directly in targetDirectory. Names that are empty,
    /// "." or ".." are skipped.
    /// </summary>
    private static GPathName ExtractArchive(GPathName archive, PathName targetDirectory)
    {
        Logger.WriteLog(CacheDecoder.LookupString(1405712409) + archive?.ToString(), null);
        using (ZipArchive zip = ZipFile.OpenRead(archive.GetFullPath()))
        {
            foreach (ZipArchiveEntry entry in zip.Entries)
            {
                if (entry.FullName.EndsWith(CacheDecoder.LookupString(1405712480), StringComparison.OrdinalIgnoreCase))
                {
                    string fileName = Path.GetFileName(entry.FullName);
                    if (string.IsNullOrEmpty(fileName) || fileName == "." || fileName == "..")
                    {
                        continue;
                    }

                    GPathName target = targetDirectory.Combine(new PathSegment(fileName));
                    // ExtractToFile without an overwrite flag throws when the target exists, so
                    // any earlier copy is deleted first; File.Delete does nothing for a missing
                    // file.
                    File.Delete(target.GetFullPath());
                    Logger.WriteLog(CacheDecoder.LookupString(1405712507) + target?.ToString(), null);
                    entry.ExtractToFile(target.GetFullPath());
                    return target;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Downloads url to targetFile and returns true, or shows an error and returns false on any
    /// exception. The client is disposed in the finally block whether the download succeeds or
    /// throws.
    /// </summary>
    private static bool DownloadFile(string url, string targetFile)
    {
        Logger.WriteLog(CacheDecoder.LookupString(1405712476) + url, null);
        try
        {
            WebClient webClient = new WebClient();
            try
            {
                // ORing keeps whatever protocols are already allowed and adds TLS 1.2; this
                // setting applies process-wide, not to this client only.
                ServicePointManager.SecurityProtocol = ServicePointManager.SecurityProtocol | SecurityProtocolType.Tls12;
                // Without a configured proxy, the client keeps its default proxy setting.
                IWebProxy webProxy = ProxySettings.GetProxy2();
                if (webProxy != null)
                {
                    webClient.Proxy = webProxy;
                }

                webClient.DownloadFile(url, targetFile);
            }
            finally
            {
                webClient.Dispose();
            }

            return true;
        }
        catch (Exception exception)
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString089(), null, exception, MessageOptions.None);
            return false;
        }
    }

    /// <summary>
    /// Downloads one archive to a fixed name in targetDirectory, extracts its matching entry there,
    /// and deletes the archive. Returns the extracted file, or null when the download fails or no
    /// entry matches. Both URLs go through this same archive name.
    /// </summary>
    private static GPathName DownloadAndExtract(string url, PathName targetDirectory)
    {
        using (new ExecutionScope())
        {
            PathSegment archiveName = new PathSegment(CacheDecoder.LookupString(1405714337));
            GPathName archive = targetDirectory.Combine(archiveName);
            PathUtil.DeleteFile(archive);
            if (!DownloadFile(url, archive.GetFullPath()))
            {
                return null;
            }

            GPathName extracted = ExtractArchive(archive, targetDirectory);
            // The archive is removed whether or not a matching entry was found.
            PathUtil.DeleteFile(archive);
            return extracted;
        }
    }

    /// <summary>
    /// Builds a fresh set of dictionary files in a temporary subdirectory and returns that
    /// directory. Returns null when any download, extraction, file check or build step fails. The
    /// primary archive is fetched first, and a failure there stops before the secondary one is
    /// requested. On success the two extracted CSV tables are deleted, so only the built files
    /// remain from this run.
    /// </summary>
    private static PathName DownloadDictionaries()
    {
        PathName directory = PathUtil.GetTempSubdirectory(new ResourcePath(CacheDecoder.LookupString(1405714306)));
        GPathName territoryFile = DownloadAndExtract(primaryDataUrl, directory);
        if (territoryFile == null)
        {
            return null;
        }

        GPathName officesFile = DownloadAndExtract(secondaryDataUrl, directory);
        if (officesFile == null)
        {
            return null;
        }

        // Both extracted files must still exist before the build reads them.
        if (!GPathCommonBase.FileExists(territoryFile) || !GPathCommonBase.FileExists(officesFile))
        {
            return null;
        }

        if (!BuildDictionaries(territoryFile, officesFile, directory))
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, ErrorMessages2.GetMessage43(), null, null, MessageOptions.None);
            return null;
        }

        PathUtil.DeleteFile(territoryFile);
        PathUtil.DeleteFile(officesFile);
        return directory;
    }

    /// <summary>
    /// Releases each currently installed dictionary file so it can be replaced, recording each
    /// released path in the returned group. Kinds are walked from Dictionary_First up to, but
    /// excluding, Dictionary_End, and kinds whose file does not exist are skipped. The group is
    /// enabled only when the loop finishes. A refused release or an exception returns it disabled,
    /// holding only the paths released so far.
    /// </summary>
    private static ListingGroup CollectCurrentDictionaries()
    {
        ListingGroup group = new ListingGroup(CacheDecoder.LookupString(1405714322));
        try
        {
            for (DictionaryKind kind = DictionaryKind.Dictionary_First; kind < DictionaryKind.Dictionary_End; kind++)
            {
                PathHolder holder = new PathHolder();
                holder.SetPath(PathResolver.ResolvePath(kind));
                Logger.WriteLog(string.Format(CacheDecoder.LookupString(1405714381), holder.GetPath()), null);
                if (File.Exists(holder.GetPath().GetFullPath()))
                {
                    if (!DefaultProviderHolder.GetInstance().ReleaseFile(holder.GetPath()))
                    {
                        return group;
                    }

                    group.GetItems().Add(holder);
                }
            }

            group.SetEnabled(true);
            return group;
        }
        catch (Exception exception)
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, ErrorMessages2.GetMessage50(), string.Empty, exception, MessageOptions.None);
            return group;
        }
    }

    /// <summary>
    /// Copies each kind's new file from sourceDirectory to its resolved install path and records
    /// every copy in the returned group. The group is enabled only if all kinds were copied. The
    /// source file name comes from the KnownPaths entry for that kind, and a kind without one is
    /// logged and ends the install with the group disabled. File.Copy without overwrite throws if
    /// the target exists; that exception, like any other, is reported and returns the group
    /// disabled with the copies made so far.
    /// </summary>
    private static ListingGroup InstallDictionaries(PathName sourceDirectory)
    {
        ListingGroup group = new ListingGroup(CacheDecoder.LookupString(1405714222));
        try
        {
            for (DictionaryKind kind = DictionaryKind.Dictionary_First; kind < DictionaryKind.Dictionary_End; kind++)
            {
                KnownPath knownPath = PathResolver.KnownPaths.FirstOrDefault(path => path.GetKind() == kind);
                if (knownPath == null)
                {
                    Logger.Log(CacheDecoder.LookupString(1405714186), kind, null, Logger.LogOptions.None);
                    return group;
                }

                CopyOperation copy = new CopyOperation(sourceDirectory.Combine(new PathSegment(knownPath.GetFileName())), PathResolver.ResolvePath(kind));
                Logger.WriteLog(string.Format(CacheDecoder.LookupString(1405714297), copy.GetSource(), copy.GetTarget()), null);
                File.Copy(copy.GetSource().GetFullPath(), copy.GetTarget().GetFullPath());
                Logger.WriteLog(string.Format(CacheDecoder.LookupString(1405714259), copy.GetTarget(), File.Exists(copy.GetTarget().GetFullPath())), null);
                group.GetItems().Add(copy);
            }
        }
        catch (Exception exception)
        {
            string message = string.Format(ErrorMessages2.GetMessage47(), sourceDirectory, PathResolver.GetPathRoot());
            AppHost.ShowErrorMessage(LogLevel3.Error, message, string.Empty, exception, MessageOptions.None);
            return group;
        }

        group.SetEnabled(true);
        return group;
    }

    /// <summary>
    /// Reads the version text through DataIndexCache and accepts it only when it equals the
    /// expected value, ignoring case. A blank value returns false without a message; any other
    /// mismatch shows an error before returning false.
    /// </summary>
    private static bool VerifyDictionaryVersion()
    {
        string version = DataIndexCache.LookupName(727164L);
        Logger.WriteLog(CacheDecoder.LookupString(1405714057) + version + CacheDecoder.LookupString(1405706470), null);
        if (string.IsNullOrWhiteSpace(version))
        {
            return false;
        }

        if (version.Equals(CacheDecoder.LookupString(1405714067), StringComparison.InvariantCultureIgnoreCase))
        {
            return true;
        }

        AppHost.ShowErrorMessage(LogLevel3.Error, ErrorMessages2.GetMessage44(), null, null, MessageOptions.None);
        return false;
    }

    /// <summary>
    /// Downloads and builds new dictionaries, releases the installed ones, installs the new files
    /// and verifies them, returning true only when every stage succeeds. When a stage fails, the
    /// groups created so far are reverted, the new copies before the current releases, and an error
    /// is shown. The catch reverts whichever groups exist when an exception escapes. Its filter
    /// lets exceptions propagate without rollback while AppState.DisabledFeatures.Enabled is true.
    /// </summary>
    public static bool EnsureDictionaries()
    {
        ListingGroup currentDictionaries = null;
        ListingGroup newDictionaries = null;
        try
        {
            PathName directory = DownloadDictionaries();
            if (directory == null)
            {
                return false;
            }

            // A disabled group signals a failed release; whatever it holds is reverted before the
            // error is reported.
            currentDictionaries = CollectCurrentDictionaries();
            if (!currentDictionaries.IsEnabled())
            {
                ChangeRollback.Revert(currentDictionaries);
                string message = string.Format(ErrorMessages2.GetMessage46(), PathResolver.GetPathRoot());
                AppHost.ShowErrorMessage(LogLevel3.Error, message, null, null, MessageOptions.None);
                return false;
            }

            newDictionaries = InstallDictionaries(directory);
            if (!newDictionaries.IsEnabled())
            {
                ChangeRollback.Revert(newDictionaries);
                ChangeRollback.Revert(currentDictionaries);
                string message2 = string.Format(ErrorMessages2.GetMessage48(), directory, PathResolver.GetPathRoot());
                AppHost.ShowErrorMessage(LogLevel3.Error, message2, null, null, MessageOptions.None);
                return false;
            }

            // The cache is reset after the new files are in place and before the version check
            // reads through it.
            DataIndexCache.Reset();
            if (!VerifyDictionaryVersion())
            {
                ChangeRollback.Revert(newDictionaries);
                ChangeRollback.Revert(currentDictionaries);
                string message3 = string.Format(ErrorMessages2.GetMessage49(), directory, PathResolver.GetPathRoot());
                AppHost.ShowErrorMessage(LogLevel3.Error, message3, null, null, MessageOptions.None);
                return false;
            }

            return true;
        }
        catch (Exception exception) when (!AppState.DisabledFeatures.Enabled)
        {
            if (newDictionaries != null)
            {
                ChangeRollback.Revert(newDictionaries);
            }

            if (currentDictionaries != null)
            {
                ChangeRollback.Revert(currentDictionaries);
            }

            AppHost.ShowErrorMessage(LogLevel3.Error, ErrorMessages2.GetMessage50(), string.Empty, exception, MessageOptions.None);
            return false;
        }
    }

    /// <summary>
    /// Region code row: Code is the integer parsed from the territory region code column, and Name
    /// comes from the first row with that code. Each record class in this file tags exactly one
    /// property with ColumnMarker.
    /// </summary>
    internal sealed class CodeRecord
    {
        [ColumnMarker]
        [Column(Name = "KOD", Quoted = false)]
        public int Code { get; set; }

        [Column(Name = "NAZEV", Quoted = true)]
        public string Name { get; set; }
    }

    /// <summary>
    /// Row keyed on the municipality code; PeriodCode holds the district code of the first
    /// territory row for that municipality.
    /// </summary>
    internal sealed class DistrictRecord
    {
        [Column(Name = "KOD", Quoted = false)]
        [ColumnMarker]
        public int Code { get; set; }

        [Column(Name = "OKRESY_KOD", Quoted = false)]
        public string PeriodCode { get; set; }

        [Column(Name = "NAZEV", Quoted = true)]
        public string Name { get; set; }
    }

    /// <summary>
    /// One row per territory row, pairing a cadastral code with its office code, both kept as raw
    /// text.
    /// </summary>
    internal sealed class CadastralRecord
    {
        [Column(Name = "KATUZE_KOD", Quoted = false)]
        [ColumnMarker]
        public string CadastralCode { get; set; }

        [Column(Name = "PRARES_KOD", Quoted = false)]
        public string OfficeCode { get; set; }
    }

    /// <summary>
    /// Address row built from one territory row; Code is the cadastral code parsed to an integer.
    /// </summary>
    internal sealed class AddressRecord
    {
        [Column(Name = "KOD", Quoted = false)]
        [ColumnMarker]
        public int Code { get; set; }

        [Column(Name = "KRAJ_KOD", Quoted = false)]
        public string RegionCode { get; set; }

        [Column(Name = "OBCE_KOD", Quoted = false)]
        public string DistrictCode { get; set; }

        [Column(Name = "NAZEV", Quoted = true)]
        public string Name { get; set; }

        [Column(Name = "CISLO", Quoted = false)]
        public string Number { get; set; }

        [Column(Name = "CISELNA_RADA", Quoted = false)]
        public string NumberSeries { get; set; }
    }

    /// <summary>
    /// Office row; CountryCode and DistrictCode come from the region name lookup in
    /// BuildDictionaries, and Description is never set there.
    /// </summary>
    internal sealed class OrganizationUnit
    {
        [ColumnMarker]
        [Column(Name = "KOD", Quoted = false)]
        public int Code { get; set; }

        [Column(Name = "ZKRATKA", Quoted = true)]
        public string Abbreviation { get; set; }

        [Column(Name = "TYP_PRACOVISTE", Quoted = false)]
        public string UnitType { get; set; }

        [Column(Name = "NAZEV", Quoted = true)]
        public string Name { get; set; }

        [Column(Name = "POPIS", Quoted = true)]
        public string Description { get; set; }

        [Column(Name = "EMAIL", Quoted = true)]
        public string Email { get; set; }

        [Column(Name = "KOD_NKRAJE", Quoted = false)]
        public string CountryCode { get; set; }

        [Column(Name = "OKRESY_KOD", Quoted = false)]
        public string DistrictCode { get; set; }

        [Column(Name = "NAZEV_ZKRACENY", Quoted = true)]
        public string ShortName { get; set; }
    }

    /// <summary>
    /// Territory district row; Code is the district code text and RegionCode is its first two
    /// characters.
    /// </summary>
    internal sealed class RegionRecord
    {
        [ColumnMarker]
        [Column(Name = "KOD", Quoted = false)]
        public string Code { get; set; }

        [Column(Name = "KRAJE_KOD", Quoted = false)]
        public string RegionCode { get; set; }

        [Column(Name = "NAZEV", Quoted = true)]
        public string Name { get; set; }

        [Column(Name = "NKRAJE_KOD", Quoted = false)]
        public string CountryCode { get; set; }
    }
}
