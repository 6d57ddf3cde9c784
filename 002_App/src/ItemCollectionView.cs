/// <summary>
/// Обертка елемента управления ListView, в котором
/// отображаются непосредственно памяти ЭП.
/// </summary>
public sealed class ItemCollectionView : SimpleTask
{
    private CalcOptions itemSource;
    private ProjectEventHandler itemHandler;

    /// <summary>
    /// Обертка элемента управления ListView, отображающая список
    /// памятей ЭП.
    /// </summary>
    public ItemCollectionView()
    {
    }

    public CalcOptions GetItemSource()
    {
        return this.itemSource;
    }

    public void SetItemSource(CalcOptions source)
    {
        this.itemSource = source;
    }

    /// <summary>
    /// The handler of a row's detail button (ResultsPage: the detail dialog of the row); the
    /// panel of the list (ListPanel.OnDialogButtonClick) hands it the button's kind and the row.
    /// </summary>
    public ProjectEventHandler GetItemHandler()
    {
        return this.itemHandler;
    }

    public void SetItemHandler(ProjectEventHandler handler)
    {
        this.itemHandler = handler;
    }

    /// <summary>
    /// Общая длина памятей в ЭП.
    /// </summary>
    public int GetItemCount()
    {
        return GetItems().GetCount();
    }

    /// <summary>
    /// Получает номер выбранной памяти ЭП.
    /// </summary>
    public int GetCurrentIndex()
    {
        return this.GetPanel().GetItemCount();
    }

    /// <summary>
    /// Устанавливает выбранную память ЭП.
    /// </summary>
    public void SetCurrentIndex(int index)
    {
        this.GetPanel().SetCurrentIndex(index);
    }

    /// <summary>
    /// Получает выбранную память ЭП.
    /// </summary>
    public object CurrentItem
    {
        get
        {
            int index = this.GetPanel().GetItemCount();

            // Returns null when nothing is selected or the index is out of range.
            if (index >= 0 && index < this.GetItems().GetCount())
            {
                return this[index];
            }

            return null;
        }
    }

    /// <summary>
    /// Возвращает количество выделенных памятей в элементе управления.
    /// </summary>
    public int CountSelected()
    {
        int count = 0;

        foreach (PointRecord5 record in GetItems().GetEntries())
        {
            if (record.AllVisible)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// The selected records of the list (those whose AllVisible flag is set, as CountSelected counts
    /// them); Clear unselects them all.
    /// </summary>
    public ItemSelection GetSelection()
    {
        return new ItemSelection(this);
    }

    public sealed class ItemSelection
    {
        private readonly ItemCollectionView view;

        internal ItemSelection(ItemCollectionView view)
        {
            this.view = view;
        }

        public void Clear()
        {
            foreach (PointRecord5 record in view.GetItems().GetEntries())
            {
                record.AllVisible = false;
            }
        }
    }

    public int GetTotalCount()
    {
        return this.GetItems().GetCount();
    }

    /// <summary>
    /// Возвращает  true, если есть выделенные памяти ЭП.
    /// </summary>
    public bool HasSelected()
    {
        foreach (PointRecord5 record in this.GetItems().GetEntries())
        {
            if (record.AllVisible)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Вставляет память ЭП в список.
    /// </summary>
    /// <param name="item">
    /// Вставляемая память
    /// </param>
    /// <param name="position">
    /// Порядковый номер вставляемой памяти
    /// </param>
    public void InsertItem(PointRecord5 item, int position)
    {
        // Out-of-range positions are clamped, so -5 inserts first and a too-large position
        // appends.
        if (position < 0)
        {
            position = 0;
        }

        if (position > this.GetItemCount())
        {
            position = this.GetItemCount();
        }

        this.GetItems().GetEntries().Insert(position, item);
    }

    /// <summary>
    /// Удаляет память из ЭП, если порядковый номер верный.
    /// </summary>
    /// <param name="index">
    /// Номер удаляемой памяти.
    /// </param>
    public bool RemoveItemAt(int index)
    {
        if (index < 0 || index >= this.GetItemCount())
        {
            return false;
        }

        this.GetItems().GetEntries().RemoveAt(index);

        // When the last item was removed, the selection moves to the new last item, or to -1 when
        // the list is now empty.
        if (index >= this.GetItemCount())
        {
            this.GetPanel().SetCurrentIndex(index - 1);
        }

        return true;
    }

    /// <summary>
    /// Выбор памяти из списка; если номер памяти не меньше размера
    /// списка, передается особое значение номера.
    /// </summary>
    /// <param name="index">
    /// Выделяемая память.
    /// </param>
    public void SetFlagsAndIndex(int index)
    {
        ListPanel.ListInsertMode mode = 0;

        int count = this.GetItems().GetCount();

        // An activated list counts one extra slot, so an index equal to the item count is still
        // passed on as it is.
        if (this.IsEditable())
        {
            mode |= ListPanel.ListInsertMode.ACTIVATED;
            count++;
        }

        if (this.IsReadOnly())
        {
            mode |= ListPanel.ListInsertMode.FAMILIARIZED;
        }

        // An index past the end is replaced by -2.
        if (index >= count)
        {
            index = -2;
        }

        this.GetPanel().InsertItem(mode, index);
    }
}
