/*
 * Holds drag-and-drop settings for a control group: a host and allowed effect flags fixed at
 * construction, plus a target handler that can be replaced. HasNoDropFlag needs the whole NoDrop
 * flag to be set. CanDropData and HasEffect succeed when any bit is shared; for example, allowed
 * effects A|B accept data that offers only B.
 */
using System.Windows;

#pragma warning disable CS1591
public sealed partial class DragDropInfo : ElementHolder
{
    private IDragDropHandler myTarget;
    private ControlGroup myHost;
    private BindingMode myEffects;

    internal DragDropInfo(ControlGroup host, BindingMode effects)
    {
        SetHost(host);
        SetEffects(effects);
    }

    #region Setter/Getter funkce
    public IDragDropHandler GetTarget()
    {
        return myTarget;
    }

    public void SetTarget(IDragDropHandler target)
    {
        myTarget = target;
    }

    internal ControlGroup GetHost()
    {
        return myHost;
    }

    private void SetHost(ControlGroup host)
    {
        myHost = host;
    }

    public BindingMode GetEffects()
    {
        return myEffects;
    }

    private void SetEffects(BindingMode effects)
    {
        myEffects = effects;
    }
    #endregion

    public bool HasNoDropFlag()
    {
        return (GetEffects() & BindingMode.NoDrop) == BindingMode.NoDrop;
    }

    public bool CanDropData(IDataObject data)
    {
        BindingMode dataEffects = DragDropHelper.GetDataEffects(data);
        if ((GetEffects() & dataEffects) != 0)
        {
            return true;
        }
        return false;
    }

    public bool HasEffect(BindingMode effect)
    {
        return (GetEffects() & effect) != 0;
    }
} // of class 'DragDropInfo'
