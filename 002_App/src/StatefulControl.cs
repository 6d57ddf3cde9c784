/// <summary>
/// Base view that ties a dialog's inner control and its disabled-info message button together,
/// switching the control's enabled state and keeping the button's message list in step.
/// InitializeElements must run first to find both elements; before that, the other methods find
/// them unset.
/// </summary>
public abstract class StatefulControl : App.Views.ViewBase
{
    private System.Windows.FrameworkElement hostElement;
    private App.Views.MessageListButton messageButton;
    protected StatefulControl()
    {
    }
    protected System.Windows.FrameworkElement GetHostElement()
    {
        return this.hostElement;
    }
    private void SetHostElement(System.Windows.FrameworkElement element)
    {
        this.hostElement = element;
    }
    public void InitializeElements()
    {
        this.SetHostElement(App.Views.DialogHelper.FindDialogElement(this, App.Views.BindingScope.InnerControl, ControlGroup.GetDefault(), ControlGroup.GetDefault()));
        System.Windows.FrameworkElement infoElement = App.Views.DialogHelper.FindDialogElement(this, App.Views.BindingScope.BtnDisabledInfo, ControlGroup.GetDefault(), ControlGroup.GetDefault());
        // Any other element type leaves the message button as it was, unset on a first call.
        if (infoElement is App.Views.MessageListButton)
        {
            this.messageButton = infoElement as App.Views.MessageListButton;
        }
    }
    public void EnableElement()
    {
        if (this.GetHostElement() != null)
        {
            this.GetHostElement().IsEnabled = true;
        }
        if (this.messageButton != null)
        {
            this.messageButton.ClearMessages();
        }
    }
    public virtual void OnStateChanged()
    {
    }
    public void DisableElement(string message)
    {
        if (this.GetHostElement() != null)
        {
            this.GetHostElement().IsEnabled = false;
        }
        else
        {
            Logger.Log(CacheDecoder.LookupString(1405747528), this, null, Logger.LogOptions.None);
        }
        if (this.messageButton != null)
        {
            this.messageButton.AddMessage(message);
        }
        // Subclasses are notified on every disable, but EnableElement never raises this hook.
        this.OnStateChanged();
    }
    public void ApplyStatus(bool enabled, string reason)
    {
        if (this.messageButton != null)
        {
            // Enabling first clears old messages, so ApplyStatus(false, "x") leaves the control
            // disabled with only "x" listed; with enabled true the reason is ignored.
            this.EnableElement();
            if (!enabled)
            {
                this.DisableElement(reason);
            }
        }
    }
}
