/*
 * An abstract base that adds nothing to HostWindow; host windows derive from it.
 */
namespace Views;

public abstract class HostWindowBase : HostWindow
{
  protected HostWindowBase()
  {
  }
}
