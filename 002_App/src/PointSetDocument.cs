using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/**
 * Klasa predstavlja datoteku s listom opazanja.
 */
public sealed class PointSetDocument : IDocumentLink
{
    /** Dokument. */
    private IDocumentHost document;

    /** Zapisnik tocki. */
    private PointRecorder recorder;

    /** Ime učitane datoteke. */
    private GPathName fileName;

    /** Lista koje sadrzi opazanja iz datoteke. */
    private List<PointPair> items;

    /** Zadani opisi datoteke. */
    private static List<FieldDescriptor> defaultTemplates = null;



    /**
     * Konstruktor.
     */
    public PointSetDocument()
    {
        // The list is never null after construction, so the count checks and loops below need no
        // null guard.
        ResetItems();
    }



    /**
     * Konstruktor.
     * 
     * @param document Dokument.
     */
    public PointSetDocument(IDocumentHost document)
        : this()
    {
        SetDocument(document);
    }

    #region
    /**
     * Dohvat dokumenta.
     * 
     * @return Dokument.
     */
    public IDocumentHost GetDocument()
    {
        return document;
    }

    /**
     * Postavi dokument.
     * 
     * @param value Dokument.
     */
    public void SetDocument(IDocumentHost value)
    {
        document = value;
    }

    /**
     * Dohvati zapisnik tocki.
     * 
     * @return Zapisnik tocki.
     */
    public PointRecorder GetTarget()
    {
        return recorder;
    }

    /**
     * Postavi zapisnik tocki.
     * 
     * @param value Zapisnik tocki.
     */
    public void SetTarget(PointRecorder value)
    {
        recorder = value;
    }
    
    /**
     * Vrati listu opazanja.
     * 
     * @return Lista opazanja.
     */
    public List<PointPair> GetItems()
    {
        return items;
    }

    /**
     * Postavi listu opazanja. 
     * 
     * @param value Lista opazanja.
     */
    private void SetItems(List<PointPair> value)
    {
        items = value;
    }

    /**
     * Dohvati zadane opise datoteke. 
     * 
     * @return Lista opisa datoteke. 
     */
    public static List<FieldDescriptor> CreateDefaultTemplates()
    {
        // Built once and shared by every instance; callers receive the same list object, so
        // changing it changes the filter for all later dialogs.
        if (defaultTemplates == null)
        {
            defaultTemplates = new List<FieldDescriptor>();
            FieldDescriptor descriptor = new FieldDescriptor();
            descriptor.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405687309) });
            descriptor.SetPrefix(ResourceStrings.ResourceText143());
            defaultTemplates.Add(descriptor);
        }

        return defaultTemplates;
    }
    #endregion

    /**
     * Provjeri da li je lista opazanja prazna.
     * 
     * @return Istina ako je lista opazanja prazna.
     */
    public bool IsEmpty()
    {
        return GetItems().Count <= 0;
    }

    /**
     * Provjeri da li je lista opazanja neprazna. 
     * 
     * @return Istina ako je lista opazanja neprazna.
     */
    public bool HasItems()
    {
        return !IsEmpty();
    }

    /**
     * Isprazni listu opazanja.
     */
    public void ResetItems()
    {
        SetItems(new List<PointPair>());
    }

    /**
     * Dodaj u listu opazanja.
     * 
     * @param item Opazanje.
     * @return Istina ako je dodano.
     */
    public bool AddItem(PointPair item)
    {
        GetItems().Add(item);
        return true;
    }

    /**
     * Trazi prvo opazanje s danom pocetnom tockom. 
     * 
     * @param point Identifikator točke.
     * @return Opazanje ili null.   
     */
    public PointPair FindItemByPoint(GPntId point)
    {
        return GetItems().Where(delegate (PointPair item) { return GPntId.AreEqual(item.GetFromPoint(), point); })
                                              .FirstOrDefault();
    }

    /**
     * Ucitaj datoteku.
     * Datoteka mora postojati.
     * 
     * @param path Ime datoteke.
     * @return Istina ako je učitavanje bilo uspješno.
     */
    public bool LoadFromFile(GPathName path)
    {
        FileHandle file;
        
        file = new FileHandle(path);
        try
        {
            if (!file.Open(FileAccess.Read, FileMode.Open, FileHandle.LogWriterMode.None))
            {
                return false;
            }
            /* Ciscenje liste. */
            ResetItems();

            ColumnDescriptor column;
            PointPair pair;

            /* Citavanje linija. */
            while ((column = (ColumnDescriptor)file.ReadRecord()) != null)
            {
                pair = new PointPair();
                if (pair.Parse(column))
                {
                    // AddItem currently always returns true, so this early exit does not run
                    // today.
                    if (!AddItem(pair))
                    {
                        file.Close();
                        return false;
                    }
                }
            }

            file.Close();
        }
        finally
        {
            // Dispose runs on every path, including the early return inside the loop and any
            // exception from reading.
            file.Dispose();
        }

        return true;
    }

    /**
     * Ucitaj datoteku preko otvaranja upitnika za ime.
     * Datoteka mora postojati.
     * 
     * @return Istina ako je učitavanje bilo uspješno.
     */
    public bool LoadFromDialog()
    {
        FileOpenTool tool;

        tool = new FileOpenTool(DialogBase.DialogKind.Unknown);
        tool.SetTitle(ResourceStrings.ResourceText066());
        if (!tool.ShowOpenDialog(new RuleSetProvider(CreateDefaultTemplates())))
        {
            return false;
        }

        // The chosen name is kept only when the user confirms the dialog; a cancel keeps the
        // previous name.
        fileName = tool.GetFileName();
        return LoadFromFile(fileName);
    }

    /**
     * Ucitaj datoteku.
     * Datoteka mora postojati.
     * 
     * @param path Ime datoteke.
     * @return Ucitana datoteka ili null.  
     */
    public static PointSetDocument OpenFile(GPathName path)
    {
        PointSetDocument result;
        
        result = new PointSetDocument();
        // A failed open yields null rather than a half-filled document.
        if (!result.LoadFromFile(path))
        {
            return null;
        }
        return result;
    }



    /**
     * Pohrani sva opažanja u datoteku.
     * Otvara upitnik za ime.
     * 
     * @return Istina ako je zapisivanje bilo uspješno.
     */
    public bool SaveToFile()
    {
        SaveDialogHandler dialog;
        FileHandle file;
        string line;

        dialog = new SaveDialogHandler(DialogBase.DialogKind.DataFile);
        dialog.SetTitle(ResourceStrings.ResourceText075());

        if (!dialog.SaveFile(new ContentDocument(CreateDefaultTemplates())))
        {
            return false;
        }

        file = new FileHandle(dialog.GetFileName());
        try
        {
            // The extension is set before the open-mode prompt so the prompt and the write use the
            // final file name.
            file.SetExtension(CacheDecoder.LookupString(1405687309));
            FileOpenMode mode;
            mode = FileOpenDialogs.ShowOpenDialog(file, DialogOwner.Ask);
            // Cancel returns before the file is opened, so nothing is written.
            if (mode == FileOpenMode.Cancel)
            {
                return false;
            }
            if (!file.Open(FileAccess.Write, mode == FileOpenMode.OpenAppend ? FileMode.OpenOrCreate : FileMode.Create, FileHandle.LogWriterMode.None))
            {
                return false;
            }

            // In append mode a negative seek result means the end could not be reached, and
            // nothing is written.
            if (mode == FileOpenMode.OpenAppend && file.SeekToEnd() < 0)
            {
                return false;
            }

            ValueFormatter formatter;

            // The shared formatter is cloned so the fixed-width and no-units settings affect only
            // this file.
            formatter = GeometryFactory.GetFormatter().Clone();
            formatter.GetDisplaySettings().IsHidden = true;
            formatter.GetDisplaySettings().ShowDetails = false;
            foreach (PointPair pair in GetItems())
            {
                line = pair.Format(formatter);
                file.WriteLine(line);
            }

            /* Zatvori datoteku. */
            file.Close();
        }
        finally
        {
            file.Dispose();
        }

        return true;
    }



    /**
     * Zamijeni pocetnu i krajnju tocku svih opazanja i sortiraj listu.
     * 
     * @return Uvijek istina. 
     */
    public bool NormalizeEndpoints()
    {
        // Swapping is done in place on each entry, so any outside reference to an entry sees the
        // swapped points.
        foreach (PointPair pair in GetItems())
        {
            GPntId tmp = pair.GetFromPoint();
            /* Zamijeni id tocaka. */
            pair.SetFromPoint(pair.GetToPoint());
            pair.SetToPoint(tmp);
        }

        /* Sortiraj listu. */
        GetItems().Sort();
        return true;
    }



    /**
     * Provjeri opazanja: duplikate ukloni, a prijavi opazanja s istom
     * pocetnom ili istom krajnjom tockom. 
     * 
     * @return Istina ako nije otkriven sukob opazanja. 
     */
    public bool ValidateEntries()
    {
        // Each run starts a new recorder, so messages from an earlier check are not kept.
        SetTarget(new PointRecorder(GetDocument()));
        GetTarget().BeginRecord(ResourceStrings8.CheckTitle());

        PointPair first, second;
        int errorCount = 0;

        int i, j;
        RowWriter mes;
        bool isGood = true;
        // The count is read on every pass because duplicates are removed from the list during the
        // loop.
        for (i = 0; i < GetItems().Count; i++)
        {
            first = GetItems().ElementAt(i);
            if (first == null)
            {
                continue;
            }
            for (j = i + 1; j < GetItems().Count; j++)
            {
                second = GetItems().ElementAt(j);
                if (second == null)
                {
                    continue;
                }

                // Pairs are compared once each, with j always after i, so every conflict is
                // reported a single time.
                if (first.GetFromPoint().Equals(second.GetFromPoint()))
                {
                    // An exact duplicate is logged and removed but does not make the result false;
                    // only differing entries that share a point do.
                    if (first.GetToPoint().Equals(second.GetToPoint()))
                    {
                        /* Greska: duplikat opažanja. */
                        mes = new RowWriter(ResourceStrings8.DuplicateMessage());
                        mes.SetArgument(0, first.GetFromPoint());
                        mes.SetArgument(1, first.GetToPoint());
                        GetTarget().WriteFromSource(mes);
                        errorCount++;
                        /* Brisanje dupliciranog opazanja. */
                        GetItems().RemoveAt(j);
                        // Stepping j back re-examines the entry that slid into the removed slot;
                        // for example, removing index 4 of 6 moves the old index 5 into index 4.
                        j--;
                        // After a removal the same-target check is skipped because the removed
                        // entry no longer exists.
                        continue;
                    }
                    else
                    {
                        mes = new RowWriter(ResourceStrings8.SameStationMessage());
                        mes.SetArgument(0, first.GetFromPoint());
                        mes.SetArgument(1, first.GetToPoint());
                        mes.SetArgument(2, second.GetFromPoint());
                        mes.SetArgument(3, second.GetToPoint());
                        GetTarget().WriteFromSource(mes);
                        errorCount++;
                        isGood = false;
                    }
                }
                // This runs for every remaining pair, so two entries sharing both the start and
                // the end, when not exact duplicates, cannot happen here and each shared end is
                // logged once.
                if (first.GetToPoint().Equals(second.GetToPoint()))
                {
                    mes = new RowWriter(ResourceStrings8.SameTargetMessage());
                    mes.SetArgument(0, first.GetFromPoint());
                    mes.SetArgument(1, first.GetToPoint());
                    mes.SetArgument(2, second.GetFromPoint());
                    mes.SetArgument(3, second.GetToPoint());
                    GetTarget().WriteFromSource(mes);
                    errorCount++;
                    isGood = false;
                }
            }
        }

        // The no-errors line appears only when nothing was logged, including no removed
        // duplicates.
        if (errorCount == 0)
        {
            GetTarget().WriteRaw(
                ResourceStrings8.NoErrorsMessage(), ActionMode.None);
        }
        ReportManager.ShowReportManagerFor(null);
        // The list is sorted after the check so the removals leave it in the same order
        // NormalizeEndpoints produces.
        GetItems().Sort();
        return isGood;
    }
}
