/**
 * Grupa za definiranje toolbox buttona. 
 */
public sealed class CommandDescriptor
{
    /** Naredba aplikacije ili null ako je RoutedUICommand. */
    private readonly ControlBinding binding;

    /** Naredba WPF-a ili null ako je ControlBinding. */
    private readonly System.Windows.Input.RoutedCommand command;

    /** Tekst naredbe. */
    private readonly string label;

    /** Nacin povezivanja. */
    private readonly ToolTipHelper.BindingMode mode;



    /**
     * Konstruktor.
     *
     * @param binding Naredba.
     * @param text Tekst.
     * @param bindingMode Nacin povezivanja.
     */
    public CommandDescriptor(ControlBinding binding, string text, ToolTipHelper.BindingMode bindingMode = ToolTipHelper.BindingMode.None)
    {
        // Only the binding is set here, so the routed command stays null for this instance.
        this.binding = binding;
        label = text;
        mode = bindingMode;
    }

    /**
     * Konstruktor.
     *
     * @param routedCommand Naredba.
     * @param text Tekst.
     * @param bindingMode Nacin povezivanja.
     */
    public CommandDescriptor(System.Windows.Input.RoutedUICommand routedCommand, string text, ToolTipHelper.BindingMode bindingMode = ToolTipHelper.BindingMode.None)
    {
        // Only the routed command is set here, so the binding stays null; callers must check which
        // getter returns a value.
        command = routedCommand;
        label = text;
        mode = bindingMode;
    }



    /**
     * Dohvati naredbu.
     *
     * @return Naredba ili null.
     */
    public ControlBinding GetTarget()
    {
        // Null when the entry was built from a routed command.
        return binding;
    }
    
    /**
     * Dohvati naredbu.
     *
     * @return Naredba ili null.
     */
    public System.Windows.Input.RoutedCommand GetRoutedCommand()
    {
        // Null when the entry was built from a ControlBinding.
        return command;
    }

    /**
     * Dohvati tekst naredbe.
     * 
     * @return Tekst.
     */
    public string GetLabel()
    {
        return label;
    }

    /**
     * Dohvati nacin povezivanja. 
     * 
     * @return Nacin povezivanja. 
     */
    public ToolTipHelper.BindingMode GetShortcut()
    {
        // Returns the binding mode given to the constructor, None when it was left out.
        return mode;
    }
}
