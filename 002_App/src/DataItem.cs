using System;

/// <summary>
/// Style of a status or form text: its font (the FontFormat bits) and its colour (the ValueColor
/// bits), plus OtherBold, which makes a Big status text double its size.
/// </summary>
[Flags]
public enum DataItem
{
    FontNormal = 0,
    FontBold = 1,
    FontFormat = 3,
    OtherBold = 4,
    ValueBlack = 0,
    ValueRed = 16,
    ValueGreen = 32,
    ValueColor = 48
}
