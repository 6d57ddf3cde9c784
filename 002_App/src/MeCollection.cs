/*
 * A List of IWindowHandleHolder objects with no added members.
 */
using System.Collections.Generic;

public sealed class MeCollection : List<IWindowHandleHolder>
{
    public MeCollection()
    {
    }
}
