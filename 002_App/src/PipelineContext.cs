/// <summary>
/// Where the marks of an export template stand (the template importer in Importer.cs fills it in
/// LocateFields): the selection that was scanned, the template row, and the column of each of the
/// 31 value marks; a mark the template does not hold keeps an unset column.
/// </summary>
internal sealed class PipelineContext
{
    private CellRange2 primarySource;
    private RowIndex currentState;
    private readonly IntValue[] slots = new IntValue[31];

    public CellRange2 GetPrimarySource() { return primarySource; }
    public void SetPrimarySource(CellRange2 value) { primarySource = value; }
    public RowIndex GetCurrentState() { return currentState; }
    public void SetCurrentState(RowIndex value) { currentState = value; }

    public IntValue GetSlot01() { return slots[0]; }
    public void SetSlot01(IntValue value) { slots[0] = value; }
    public IntValue GetSlot02() { return slots[1]; }
    public void SetSlot02(IntValue value) { slots[1] = value; }
    public IntValue GetSlot03() { return slots[2]; }
    public void SetSlot03(IntValue value) { slots[2] = value; }
    public IntValue GetSlot04() { return slots[3]; }
    public void SetSlot04(IntValue value) { slots[3] = value; }
    public IntValue GetSlot05() { return slots[4]; }
    public void SetSlot05(IntValue value) { slots[4] = value; }
    public IntValue GetSlot06() { return slots[5]; }
    public void SetSlot06(IntValue value) { slots[5] = value; }
    public IntValue GetSlot07() { return slots[6]; }
    public void SetSlot07(IntValue value) { slots[6] = value; }
    public IntValue GetSlot08() { return slots[7]; }
    public void SetSlot08(IntValue value) { slots[7] = value; }
    public IntValue GetSlot09() { return slots[8]; }
    public void SetSlot09(IntValue value) { slots[8] = value; }
    public IntValue GetSlot10() { return slots[9]; }
    public void SetSlot10(IntValue value) { slots[9] = value; }
    public IntValue GetSlot11() { return slots[10]; }
    public void SetSlot11(IntValue value) { slots[10] = value; }
    public IntValue GetSlot12() { return slots[11]; }
    public void SetSlot12(IntValue value) { slots[11] = value; }
    public IntValue GetSlot13() { return slots[12]; }
    public void SetSlot13(IntValue value) { slots[12] = value; }
    public IntValue GetSlot14() { return slots[13]; }
    public void SetSlot14(IntValue value) { slots[13] = value; }
    public IntValue GetSlot15() { return slots[14]; }
    public void SetSlot15(IntValue value) { slots[14] = value; }
    public IntValue GetSlot16() { return slots[15]; }
    public void SetSlot16(IntValue value) { slots[15] = value; }
    public IntValue GetSlot17() { return slots[16]; }
    public void SetSlot17(IntValue value) { slots[16] = value; }
    public IntValue GetSlot18() { return slots[17]; }
    public void SetSlot18(IntValue value) { slots[17] = value; }
    public IntValue GetSlot19() { return slots[18]; }
    public void SetSlot19(IntValue value) { slots[18] = value; }
    public IntValue GetSlot20() { return slots[19]; }
    public void SetSlot20(IntValue value) { slots[19] = value; }
    public IntValue GetSlot21() { return slots[20]; }
    public void SetSlot21(IntValue value) { slots[20] = value; }
    public IntValue GetSlot22() { return slots[21]; }
    public void SetSlot22(IntValue value) { slots[21] = value; }
    public IntValue GetSlot23() { return slots[22]; }
    public void SetSlot23(IntValue value) { slots[22] = value; }
    public IntValue GetSlot24() { return slots[23]; }
    public void SetSlot24(IntValue value) { slots[23] = value; }
    public IntValue GetSlot25() { return slots[24]; }
    public void SetSlot25(IntValue value) { slots[24] = value; }
    public IntValue GetSlot26() { return slots[25]; }
    public void SetSlot26(IntValue value) { slots[25] = value; }
    public IntValue GetSlot27() { return slots[26]; }
    public void SetSlot27(IntValue value) { slots[26] = value; }
    public IntValue GetSlot28() { return slots[27]; }
    public void SetSlot28(IntValue value) { slots[27] = value; }
    public IntValue GetSlot29() { return slots[28]; }
    public void SetSlot29(IntValue value) { slots[28] = value; }
    public IntValue GetSlot30() { return slots[29]; }
    public void SetSlot30(IntValue value) { slots[29] = value; }
    public IntValue GetSlot31() { return slots[30]; }
    public void SetSlot31(IntValue value) { slots[30] = value; }
}
