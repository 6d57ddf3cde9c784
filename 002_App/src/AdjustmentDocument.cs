/*
 * Keeps a table of code rules and a list of named survey points, reads and writes them as a
 * sectioned text file, and applies the rules to the codes of incoming point records. ExportTo
 * loads a file after checking its record header and then replaces all current data.
 * ExportToWithOptions writes the same header and the two sections back. During processing,
 * ProcessPoint splits each record's code into fields, and ApplyCode matches each field to a rule
 * by suffix to open, extend or close named chains of records held in pendingLinks. Finish closes
 * whatever chains are still open after the last record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using App.Views;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

public sealed class AdjustmentDocument : IExportOperations
{
    /// <summary>
    /// Set after a successful load or save and returned by GetExportPath, so a later save without a
    /// path writes to the last file used.
    /// </summary>
    private GPathName documentPath;

    /// <summary>
    /// Built once on first use by GetFileTypes and shared by all instances; holds the single file
    /// type offered by both the open and the save dialog.
    /// </summary>
    private static List<FieldDescriptor> fileTypes;

    /// <summary>
    /// Stored by ExportItem before it loads a file.
    /// </summary>
    private IFlagSettings flagSettings;

    /// <summary>
    /// Chains opened by start codes and not yet closed; replaced by ResetData when a file is
    /// loaded.
    /// </summary>
    private AdjustmentDocument.PendingLinkSet pendingLinks = new AdjustmentDocument.PendingLinkSet();

    /// <summary>
    /// Code rules and survey points of the current document; ResetData replaces it with an empty
    /// one only after a file passes the header check.
    /// </summary>
    private AdjustmentDocument.DocumentData data = new AdjustmentDocument.DocumentData();

    /// <summary>
    /// Reused by every ProcessPoint call, which sets its separators again each time before
    /// splitting.
    /// </summary>
    private readonly TextParser codeParser = new TextParser();

    public AdjustmentDocument()
    {
    }

    [SpecialName]
    public string GetExportExtension()
    {
        return CacheDecoder.LookupString(1405704898);
    }

    [SpecialName]
    public string GetExportName()
    {
        return CacheDecoder.LookupString(1405729118);
    }

    [SpecialName]
    public GPathName GetExportPath()
    {
        return this.documentPath;
    }

    public void SetDocumentPath(GPathName value)
    {
        this.documentPath = value;
    }

    // dosya türleri listesi
    private static List<FieldDescriptor> GetFileTypes()
    {
        // On the first call the list is created with one descriptor pairing an extension with a
        // resource text; later calls return that same list object, so changes made through a
        // CodeGroup wrapping it persist.
        if (AdjustmentDocument.fileTypes == null)
        {
            AdjustmentDocument.fileTypes = new List<FieldDescriptor>();
            List<FieldDescriptor> list = AdjustmentDocument.fileTypes;
            FieldDescriptor descriptor = new FieldDescriptor();
            descriptor.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405728944) });
            descriptor.SetPrefix(ResourceStrings.ResourceText010());
            list.Add(descriptor);
        }
        return AdjustmentDocument.fileTypes;
    }

    public int GetPointCount()
    {
        return this.data.SurveyPoints.Count;
    }

    public AdjustmentDocument.SurveyPoint GetPoint(int index)
    {
        // Out-of-range indexes, negatives included, yield null instead of throwing.
        if (index >= 0 && index < this.GetPointCount())
        {
            return this.data.SurveyPoints[index];
        }
        return null;
    }

    public void ReplacePoint(AdjustmentDocument.SurveyPoint point)
    {
        // Names are matched exactly and case-sensitively, and only the first match is removed; the
        // new point is appended, so replacing an existing point moves it to the last position.
        AdjustmentDocument.SurveyPoint existing = this.data.SurveyPoints.Find(p => p.GetPointName() == point.GetPointName());
        if (existing != null)
        {
            this.data.SurveyPoints.Remove(existing);
        }
        this.data.SurveyPoints.Add(point);
    }

    public void RemovePoint(int index)
    {
        // Out-of-range indexes are ignored without any error.
        if (index >= 0 && index < this.GetPointCount())
        {
            this.data.SurveyPoints.RemoveAt(index);
        }
    }

    public string GetCodeValue(AdjustmentDocument.EntryField field)
    {
        // Uses the first rule of that kind; with no such rule the result is an empty string, which
        // the save path treats as blank and skips.
        AdjustmentDocument.CodeRule rule = this.data.CodeRules.Find(r => r.CodeKind == field);
        if (rule == null)
        {
            return string.Empty;
        }
        return rule.CodeValue;
    }

    public void SetCodeValue(AdjustmentDocument.EntryField field, string code)
    {
        // Updates the first rule of that kind in place or appends a new one, so this method never
        // adds a rule for a kind that already has one.
        AdjustmentDocument.CodeRule rule = this.data.CodeRules.Find(r => r.CodeKind == field);
        if (rule == null)
        {
            rule = new AdjustmentDocument.CodeRule();
            rule.CodeKind = field;
            rule.CodeValue = code;
            this.data.CodeRules.Add(rule);
            return;
        }
        rule.CodeValue = code;
    }

    // varsayılan durum
    private void ResetData()
    {
        // Called by ExportTo only after the header check passes, so a rejected file leaves the
        // current document as it was.
        this.pendingLinks = new AdjustmentDocument.PendingLinkSet();
        this.data = new AdjustmentDocument.DocumentData();
    }

    public bool ShowEditor(DocumentNode node)
    {
        // The editor gets this document and runs modally; the result is true whatever the dialog
        // returned.
        EntryEditorPage page = new EntryEditorPage(node, this);
        page.ShowDialog();
        return true;
    }

    bool IExportOperations.CanExport(DocumentNode node)
    {
        // Checking for export therefore opens the editor dialog.
        return this.ShowEditor(node);
    }

    bool IExportOperations.ExportPoint(IFullPointRecord point)
    {
        return this.ProcessPoint(point);
    }

    public bool ExportItem(IFlagSettings settings, DocumentNode node, GPathName path, PointRecorder recorder)
    {
        // Without settings nothing is loaded; the failure is logged and false returned.
        if (settings == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405728907));
            return false;
        }
        this.flagSettings = settings;
        // The path may be invalid, in which case ExportTo asks for a file through an open dialog.
        return this.ExportTo(node, path);
    }

    private AdjustmentDocument.CodeRule ParseCodeRule(TextParser parser)
    {
        // A line with no pairs yields no rule, and ExportTo skips null results.
        if (parser.PairCount() < 1)
        {
            return null;
        }
        AdjustmentDocument.CodeRule rule = new AdjustmentDocument.CodeRule();
        // Each pair's detail overwrites CodeValue, so the value kept is that of the last pair;
        // CodeKind comes from the last pair whose key matched one of the three keys and stays None
        // if none did.
        for (int i = 0; i < parser.PairCount(); i++)
        {
            string key = parser.GetPairs()[i].GetBaseName();
            rule.CodeValue = parser.GetPairs()[i].GetDetail();
            if (string.Equals(key, CacheDecoder.LookupString(1405728996), StringComparison.OrdinalIgnoreCase))
            {
                rule.CodeKind = AdjustmentDocument.EntryField.Start;
            }
            else if (string.Equals(key, CacheDecoder.LookupString(1405729016), StringComparison.OrdinalIgnoreCase))
            {
                rule.CodeKind = AdjustmentDocument.EntryField.End;
            }
            else if (string.Equals(key, CacheDecoder.LookupString(1405729010), StringComparison.OrdinalIgnoreCase))
            {
                rule.CodeKind = AdjustmentDocument.EntryField.Close;
            }
        }
        return rule;
    }

    private AdjustmentDocument.SurveyPoint ParseSurveyPoint(TextParser parser)
    {
        // Lines with fewer than two pairs are skipped by returning null.
        if (parser.PairCount() < 2)
        {
            return null;
        }
        AdjustmentDocument.SurveyPoint point = new AdjustmentDocument.SurveyPoint();
        for (int i = 0; i < parser.PairCount(); i++)
        {
            string key = parser.GetPairs()[i].GetBaseName();
            string value = parser.GetPairs()[i].GetDetail();
            // Keys compare ignoring case and unknown keys are ignored; the kind becomes Fixed only
            // for one specific value of the kind key and otherwise stays None.
            if (string.Equals(key, CacheDecoder.LookupString(1405699504), StringComparison.OrdinalIgnoreCase))
            {
                if (string.Equals(value, CacheDecoder.LookupString(1405728966), StringComparison.OrdinalIgnoreCase))
                {
                    point.SetPointKind(AdjustmentDocument.EntryIndex.Fixed);
                }
            }
            else if (string.Equals(key, CacheDecoder.LookupString(1405705242), StringComparison.OrdinalIgnoreCase))
            {
                point.SetDescription(value);
            }
            else if (string.Equals(key, CacheDecoder.LookupString(1405705208), StringComparison.OrdinalIgnoreCase))
            {
                point.SetPointName(value);
            }
            else if (string.Equals(key, CacheDecoder.LookupString(1405728985), StringComparison.OrdinalIgnoreCase))
            {
                point.SetRemark(value);
            }
        }
        return point;
    }

    // dosyadan kod kurallarını ve noktaları oku
    public bool ExportTo(DocumentNode node, GPathName path)
    {
        // Without a usable path the user picks a file; cancelling returns false and keeps the
        // current data.
        if (!GPathCommonBase.IsValid(path))
        {
            FileOpenTool openTool = new FileOpenTool(DialogBase.DialogKind.CodeTable);
            openTool.SetTitle(ResourceStrings.ResourceText070());
            CodeGroup group = new CodeGroup(AdjustmentDocument.GetFileTypes());
            if (!openTool.ShowOpenDialog(group, null))
            {
                return false;
            }
            path = openTool.GetFileName();
        }
        using (FileHandle handle = new FileHandle(path))
        {
            // The file must carry the expected type and version in its record header, the same
            // pair ExportToWithOptions writes; otherwise nothing is changed.
            if (!FileOpenDialogs.IsMatchingRecord(handle, CacheDecoder.LookupString(1405728813), CacheDecoder.LookupString(1405728803)))
            {
                return false;
            }
            this.ResetData();
            using (IniFile ini = new IniFile(path))
            {
                // One parser serves both sections; each Parse call replaces its pairs with those
                // of the new line.
                TextParser parser = new TextParser();
                // The code rule section is read first, then the point section; either may be
                // absent, which leaves that list empty.
                if (ini.HasSection(CacheDecoder.LookupString(1405728783)))
                {
                    string line;
                    while ((line = ini.ReadNextLine()) != null)
                    {
                        parser.Parse(line);
                        AdjustmentDocument.CodeRule rule = this.ParseCodeRule(parser);
                        if (rule != null)
                        {
                            this.data.CodeRules.Add(rule);
                        }
                    }
                }
                if (ini.HasSection(CacheDecoder.LookupString(1405728795)))
                {
                    string line;
                    while ((line = ini.ReadNextLine()) != null)
                    {
                        parser.Parse(line);
                        AdjustmentDocument.SurveyPoint point = this.ParseSurveyPoint(parser);
                        if (point != null)
                        {
                            this.data.SurveyPoints.Add(point);
                        }
                    }
                }
            }
            // Remembering the path lets a later save without a path write back to this file.
            this.SetDocumentPath(path);
            return true;
        }
    }

    // kod kurallarını ve noktaları dosyaya yaz
    public bool ExportToWithOptions(DocumentNode node, GPathName path = null, ContentBox options = default(ContentBox))
    {
        // The path falls back in order: the argument, then the last loaded or saved path, then a
        // save dialog.
        if (!GPathCommonBase.IsValid(path))
        {
            path = this.GetExportPath();
        }
        if (!GPathCommonBase.IsValid(path))
        {
            SaveDialogHandler saveDialog = new SaveDialogHandler(DialogBase.DialogKind.CalculationFile);
            saveDialog.SetTitle(ResourceStrings.ResourceText074());
            saveDialog.SetFileName(path);
            if (!saveDialog.SaveFile(new ContentDocument(AdjustmentDocument.GetFileTypes())))
            {
                return false;
            }
            path = saveDialog.GetFileName();
        }
        using (FileHandle handle = new FileHandle(path))
        {
            // With NoPrompt the file only has to be writable; otherwise PathUtil.CanCreateFile
            // decides, and either refusal returns false before anything is written.
            if ((options & ContentBox.NoPrompt) != 0)
            {
                if (!handle.CanWrite())
                {
                    return false;
                }
            }
            else if (!PathUtil.CanCreateFile(handle, FileHandle.AccessKind.Write))
            {
                return false;
            }
            using (IniFile ini = new IniFile(path))
            {
                if (!ini.Open(FileAccess.Write))
                {
                    return false;
                }
                FileHeader header = new FileHeader();
                header.SetFileType(CacheDecoder.LookupString(1405728813));
                header.SetFileVersion(CacheDecoder.LookupString(1405728803));
                // The header carries the type and version that ExportTo checks, so files written
                // here can be loaded again.
                if (!RecordFormat.WriteRecordHeader(ini, header))
                {
                    return false;
                }
                ini.WriteLine(string.Empty);
                ini.WriteSection(CacheDecoder.LookupString(1405728783));
                // Each of the three codes gets its own line only when it is not null, empty or
                // whitespace, so an unset kind is absent from the file and stays unset after
                // reloading.
                string startCode = this.GetCodeValue(AdjustmentDocument.EntryField.Start);
                if (!string.IsNullOrWhiteSpace(startCode))
                {
                    ini.WriteLine(CacheDecoder.LookupString(1405728874) + startCode);
                }
                string endCode = this.GetCodeValue(AdjustmentDocument.EntryField.End);
                if (!string.IsNullOrWhiteSpace(endCode))
                {
                    ini.WriteLine(CacheDecoder.LookupString(1405728895) + endCode);
                }
                string closeCode = this.GetCodeValue(AdjustmentDocument.EntryField.Close);
                if (!string.IsNullOrWhiteSpace(closeCode))
                {
                    ini.WriteLine(CacheDecoder.LookupString(1405728882) + closeCode);
                }
                ini.WriteLine(string.Empty);
                ini.WriteSection(CacheDecoder.LookupString(1405728795));
                // Each point is written with only its name and remark, placed between fixed text
                // pieces.
                foreach (AdjustmentDocument.SurveyPoint point in this.data.SurveyPoints)
                {
                    ini.WriteLine(CacheDecoder.LookupString(1405728839) + point.GetPointName() + CacheDecoder.LookupString(1405730728) + point.GetRemark() + CacheDecoder.LookupString(1405703542));
                }
            }
            // Reached only when every write step succeeded.
            this.SetDocumentPath(path);
            return true;
        }
    }

    // nokta kodlarını ayır ve her birini uygula
    public bool ProcessPoint(IFullPointRecord point)
    {
        // A null record is logged and rejected.
        if (point == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405730744));
            return false;
        }
        GPntCode code = point.GetCodeAlt();
        // The code table's separator characters split the code; when it has none, a fixed default
        // set is used.
        string separators = CodeTableRegistry.GetCodeTable().GetSeparator();
        if (string.IsNullOrEmpty(separators))
        {
            separators = CacheDecoder.LookupString(1405730788);
        }
        this.codeParser.SetWhitespace(separators);
        this.codeParser.SplitFields(code.GetCode());
        // Each field goes through ApplyCode in order; the result is true for any non-null record,
        // whatever each field did.
        foreach (string field in this.codeParser.GetFields())
        {
            this.ApplyCode(point, field);
        }
        return true;
    }

    public bool Finish()
    {
        // Walks backwards because CloseChain removes chains from the list; chains with fewer than
        // two points are not removed and stay pending.
        for (int i = this.pendingLinks.Chains.Count - 1; i >= 0; i--)
        {
            this.CloseChain(this.pendingLinks.Chains[i]);
        }
        return true;
    }

    private AdjustmentDocument.EntryField ResolveField(string code)
    {
        // A code equal, case-sensitively, to the name of an open chain resolves to None, so
        // ApplyCode treats it as a continuation rather than a new start.
        for (int i = this.pendingLinks.Chains.Count - 1; i >= 0; i--)
        {
            if (code == this.pendingLinks.Chains[i].Name)
            {
                return AdjustmentDocument.EntryField.None;
            }
        }
        // Otherwise the first rule whose CodeValue is a suffix of the code decides; with a Start
        // rule "A", the code "P12A" resolves to Start, while a code shorter than a rule's value
        // cannot match that rule.
        for (int i = 0; i < this.data.CodeRules.Count; i++)
        {
            int length = this.data.CodeRules[i].CodeValue.Length;
            if (length <= code.Length && code.Substring(code.Length - length) == this.data.CodeRules[i].CodeValue)
            {
                return this.data.CodeRules[i].CodeKind;
            }
        }
        return AdjustmentDocument.EntryField.None;
    }

    private AdjustmentDocument.SurveyPoint FindPoint(string name)
    {
        // Names compare ignoring case; the first match is returned, null if none.
        for (int i = 0; i < this.data.SurveyPoints.Count; i++)
        {
            if (string.Equals(this.data.SurveyPoints[i].GetPointName(), name, StringComparison.OrdinalIgnoreCase))
            {
                return this.data.SurveyPoints[i];
            }
        }
        return null;
    }

    private AdjustmentDocument.PointChain StartChain(string name, IFullPointRecord point)
    {
        // A chain opens only when the code itself names a survey point of the document; otherwise
        // nothing is registered and null is returned.
        AdjustmentDocument.PointChain chain = new AdjustmentDocument.PointChain();
        chain.Start = this.FindPoint(name);
        if (chain.Start == null)
        {
            return null;
        }
        chain.Name = name;
        // The opening record becomes both Origin and the first point before the chain joins the
        // pending list.
        chain.ChainKind = AdjustmentDocument.ChainType.Traverse;
        chain.Origin = point;
        chain.AddPoint(point);
        this.pendingLinks.Chains.Add(chain);
        return chain;
    }

    private AdjustmentDocument.PointChain FindChain(string name)
    {
        // Searches newest first, so among chains whose names are equal ignoring case the most
        // recently opened one is found.
        for (int i = this.pendingLinks.Chains.Count - 1; i >= 0; i--)
        {
            if (string.Equals(this.pendingLinks.Chains[i].Name, name, StringComparison.OrdinalIgnoreCase))
            {
                return this.pendingLinks.Chains[i];
            }
        }
        return null;
    }

    private void LinkPoints(AdjustmentDocument.PointChain chain, IFullPointRecord from, IFullPointRecord to)
    {
    }

    private void CloseChain(AdjustmentDocument.PointChain chain)
    {
        // Chains with fewer than two points link nothing and are left pending.
        if (chain.Points.Count < 2)
        {
            return;
        }
        // Links each consecutive pair: points A, B, C give calls for A-B and B-C, after which the
        // chain leaves the pending list.
        for (int i = 1; i < chain.Points.Count; i++)
        {
            this.LinkPoints(chain, chain.Points[i - 1], chain.Points[i]);
        }
        this.pendingLinks.Chains.Remove(chain);
    }

    private bool ApplyCode(IFullPointRecord point, string code)
    {
        // The field is resolved once; Start opens a chain named by the full code with this record
        // as its first point.
        AdjustmentDocument.EntryField field = this.ResolveField(code);
        if (field == AdjustmentDocument.EntryField.Start)
        {
            this.StartChain(code, point);
            return true;
        }
        AdjustmentDocument.PointChain chain;
        if (field == AdjustmentDocument.EntryField.End)
        {
            // An end code adds the record to the chain found under the same name and closes it;
            // without such a chain the code has no effect.
            if ((chain = this.FindChain(code)) != null)
            {
                chain.TryAddPoint(point);
                this.CloseChain(chain);
            }
            return true;
        }
        if (field == AdjustmentDocument.EntryField.Close)
        {
            if ((chain = this.FindChain(code)) != null)
            {
                // A close code adds the record and then the chain's first record again, so points
                // A, B with closing record C become A, B, C, A before linking and removal.
                chain.TryAddPoint(point);
                IFullPointRecord first = chain.Points[0];
                chain.TryAddPoint(first);
                this.CloseChain(chain);
            }
            return true;
        }
        // Any other code naming an open chain appends the record to it; codes matching nothing are
        // ignored, and every path returns true.
        if ((chain = this.FindChain(code)) != null)
        {
            chain.TryAddPoint(point);
        }
        return true;
    }

    /// <summary>
    /// Code rule kinds: Start opens a chain, End finishes it, Close finishes it back at its first
    /// point; None marks a code with no matching rule.
    /// </summary>
    public enum EntryField
    {
        None,
        Start,
        End,
        Close
    }

    /// <summary>
    /// Point kind read from the file; ParseSurveyPoint sets Fixed, and None is the default.
    /// </summary>
    public enum EntryIndex
    {
        None,
        Fixed
    }

    /// <summary>
    /// Chain kind; the shown code assigns only Traverse, in StartChain.
    /// </summary>
    private enum ChainType
    {
        None,
        Line,
        Polygon,
        Traverse
    }

    /// <summary>
    /// One code rule: its kind and the code suffix that triggers it.
    /// </summary>
    private sealed class CodeRule
    {
        public AdjustmentDocument.EntryField CodeKind;

        public string CodeValue;
    }

    /// <summary>
    /// Holds open chains in the order they were started; lookups walk it from the end.
    /// </summary>
    private sealed class PendingLinkSet
    {
        public List<AdjustmentDocument.PointChain> Chains = new List<AdjustmentDocument.PointChain>();
    }

    /// <summary>
    /// A named point of the document; all four values are set from the file or by callers and kept
    /// as given.
    /// </summary>
    public sealed class SurveyPoint
    {
        private AdjustmentDocument.EntryIndex pointKind;

        private string description;

        private string pointName;

        private string remark;

        public AdjustmentDocument.EntryIndex GetPointKind()
        {
            return this.pointKind;
        }

        public void SetPointKind(AdjustmentDocument.EntryIndex value)
        {
            this.pointKind = value;
        }

        public string GetDescription()
        {
            return this.description;
        }

        public void SetDescription(string value)
        {
            this.description = value;
        }

        public string GetPointName()
        {
            return this.pointName;
        }

        public void SetPointName(string value)
        {
            this.pointName = value;
        }

        public string GetRemark()
        {
            return this.remark;
        }

        public void SetRemark(string value)
        {
            this.remark = value;
        }
    }

    /// <summary>
    /// A run of point records collected under one code name during processing.
    /// </summary>
    private sealed class PointChain
    {
        /// <summary>
        /// The document point whose name equals the chain's name, found when the chain opens.
        /// </summary>
        public AdjustmentDocument.SurveyPoint Start;

        public AdjustmentDocument.ChainType ChainKind;

        public string Name;

        public IFullPointRecord Origin;

        /// <summary>
        /// Records in arrival order; the same record may appear twice, as a closed chain repeats
        /// its first record.
        /// </summary>
        public List<IFullPointRecord> Points = new List<IFullPointRecord>();

        public void AddPoint(IFullPointRecord point)
        {
            this.Points.Add(point);
        }

        /// <summary>
        /// Always adds, duplicates included, and always reports true.
        /// </summary>
        public bool TryAddPoint(IFullPointRecord point)
        {
            this.AddPoint(point);
            return true;
        }
    }

    /// <summary>
    /// Replaced as a whole by ResetData rather than cleared.
    /// </summary>
    private sealed class DocumentData
    {
        public List<AdjustmentDocument.CodeRule> CodeRules = new List<AdjustmentDocument.CodeRule>();

        public List<AdjustmentDocument.SurveyPoint> SurveyPoints = new List<AdjustmentDocument.SurveyPoint>();
    }
}
