/*
 * Routes a measured station record into the fields of a target window and control group, both held
 * in the shared static sTarget. TryDispatch checks that there is a target and starts a new journal
 * step after a pause. It then runs ApplyState synchronously on the window's dispatcher. ApplyState
 * assigns a running point id, fills the attribute and coordinate fields, publishes instrument
 * events, may submit, and moves mouse capture to the next control group, of groups 0 to 19, that
 * has a capture button. sTarget is cleared when its window closes only after SubscribeWindowClosed
 * has been called.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using App.Views;
using Zalsatra.Core.BaseTypes;

public static partial class HostRouter
{
  // Common text used for values that are filled in automatically.
  static readonly string AutomaticCommon = CacheDecoder.LookupString(1405776303);

  // Holds the window and the control group that receive the measured values.
  [BinaryData(2)]
  static SourcePair sTarget = null;

  // Identifies the point id that was entered last.
  static GPntId sLastEntered = new GPntId(1);

  // Time of the last dispatched update.
  static System.DateTime sLastRan = System.DateTime.MinValue;

  public static string GetDefaultLabel()
  {
    return AutomaticCommon;
  }

  public static void SubscribeWindowClosed()
  {
    // Register to be notified when a window is closed.  That way the 
    // reference to the target window can be set to null when we no longer need it.
    EventBus.Subscribe(NotificationKind.WindowClosed, null, null, new EventHandler<ChangeArgs>(OnWindowClosed), 0);
  }

  /// <summary>
  /// Compares by reference with the target window, so closing any other window leaves sTarget
  /// unchanged.
  /// </summary>
  static void OnWindowClosed(object sender, ChangeArgs aEventArgs)
  {
    if (sTarget != null && object.ReferenceEquals(aEventArgs.GetValue(), sTarget.First()))
    {
      sTarget = null;
    }
  }

  /// <summary>
  /// Automatic mode, if active, is first disabled with a reason text that depends on aShow, and
  /// showing also refreshes DdeConstants; tree visibility is set in either case.
  /// </summary>
  public static void SetActive(bool aShow)
  {
    if (ENV.IsAutomaticActive())
    {
      if (aShow)
      {
        ENV.DisableAutomatic(ENV.AutoEnv.ReasonPrefix + CacheDecoder.LookupString(1405776295));
        DdeConstants.Refresh();
      }
      else
      {
        ENV.DisableAutomatic(ENV.AutoEnv.ReasonPrefix + CacheDecoder.LookupString(1405776313));
      }
    }

    AppHost.GetTreeState().SetVisible(aShow);
  }

  internal static void ReleaseIfTarget(FieldFormWindow aWindow)
  {
    // With no target, the ?. yields null, so a null aWindow also counts as a match here.
    if (object.ReferenceEquals(sTarget?.First(), aWindow))
    {
      SetActive(false);
    }
  }

  // Starts a new journal step when more than 100 ms have passed since the last update.
  static void CheckUpdateTime()
  {
    // sLastRan is updated on every call, so records arriving every 80 ms all share one journal
    // step, while one arriving 150 ms after the previous one starts a new step.
    if ((System.DateTime.Now - sLastRan).TotalMilliseconds > 100)
    {
      ChangeJournal.MarkBoundary(null);
    }
    sLastRan = System.DateTime.Now;
  }

  /// <summary>
  /// Returns false with a warning when there is no target, and false with a log entry when the
  /// target is not a ComponentBase. Invoke is synchronous, so ApplyState has finished before true
  /// is returned.
  /// </summary>
  public static bool TryDispatch(StationRecord aRecord)
  {
    if (sTarget == null)
    {
      AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings3.GetText28(), ErrorIds.NoTarget(), null, MessageOptions.None);
      return false;
    }

    ComponentBase Window = sTarget.First() as ComponentBase;
    if (Window == null)
    {
      Logger.Log(CacheDecoder.LookupString(1405776268));
      return false;
    }

    CheckUpdateTime();
    Window.Dispatcher.Invoke(new StateCallback(ApplyState), new object[] { aRecord });
    return true;
  }

  // Writes the measured point into the fields of the target control group.
  public static void ApplyState(StationRecord aRecord)
  {
    // The target is checked again because a closed window can clear sTarget between dispatch and
    // execution.
    if (sTarget == null)
    {
      return;
    }

    GPoint Point = aRecord.GetOrigin();
    ControlGroup Group = sTarget.Second();
    ComponentBase Window = sTarget.First() as ComponentBase;
    if (Window == null)
    {
      Logger.Log(CacheDecoder.LookupString(1405776366));
      return;
    }

    // These flags, taken from the window, decide every optional step below.
    HostFlags Flags = Window.GetDocument();

    #region Point id
    // A point without its own id is given the running id. Otherwise the running id is
    // taken from the point. The running id then advances by one, numerically.
    if ((Flags & HostFlags.KeepPointId) == 0)
    {
      if (!Point.PntId().IsNumberAssigned())
      {
        Point.SetPntId(sLastEntered.GetPointId());
      }
      else
      {
        sLastEntered = Point.PntId().GetPointId();
      }
      // Example: with the counter at 7, a point with no number receives 7 and the counter becomes
      // 8; a point already numbered 12 sets the counter to 13. All of this is skipped under
      // KeepPointId.
      sLastEntered = sLastEntered.Offset(1L, GPntId.OffsetMode.Numeric);
    }
    #endregion

    #region Attribute fields
    // While the window's drop state is Locked, all attribute fields are skipped, but coordinates
    // are still written.
    if ((Window.GetDropState() & DragDropHelper.DropState.Locked) == 0)
    {
      if (Point.PntId().IsNumberAssigned())
      {
        FrameworkElement PrefixField = ElementFinder.FindElementByGroup(Window, Group, FieldKind.Prefix);
        if (PrefixField != null)
        {
          Window.TryGetText(PrefixField, out _);
        }

        FrameworkElement NumField = ElementFinder.FindElementByGroup(Window, Group, FieldKind.Num);
        if (NumField != null)
        {
          Window.TryGetText(NumField, out _);
        }

        // The prefix is written only when the id has no suffix and the prefix field exists and is
        // enabled.
        if (!Point.PntId().HasSuffix() && PrefixField != null && PrefixField.IsEnabled)
        {
          Window.SetPrefixField(Group, Point.PntId());
        }
        if (NumField != null && NumField.IsEnabled)
        {
          Window.SetNumField(Group, Point.PntId());
        }
      }

      FrameworkElement PrecField = ElementFinder.FindElementByGroup(Window, Group, FieldKind.Prec);
      if (PrecField != null)
      {
        if (Point.GetPrecision().HasValue())
        {
          // A precision equal to the common automatic text is cleared first, and the field is then
          // set from the cleared precision.
          if (Point.GetPrecision() == (GPntPrec)GetDefaultLabel())
          {
            Point.ClearPrecision();
          }
          if (PrecField.IsEnabled)
          {
            Window.SetPrecField(Group, Point.GetPrecision());
          }
        }

        // The secondary geometry's precision is cleared the same way, but only when a precision
        // field exists, and it is never written to a field.
        if (Point.GetSecondaryGeometry().GetPrecision().HasValue() && Point.GetSecondaryGeometry().GetPrecision() == (GPntPrec)GetDefaultLabel())
        {
          Point.GetSecondaryGeometry().ClearPrecision();
        }
      }

      FrameworkElement OriginField = ElementFinder.FindElementByGroup(Window, Group, FieldKind.Origin);
      if (OriginField != null)
      {
        if (Point.GetOrigin().HasValue())
        {
          if (Point.GetOrigin() == (GPntOrigin)GetDefaultLabel())
          {
            Point.ClearOrigin();
          }
          if (OriginField.IsEnabled)
          {
            Window.SetOriginField(Group, Point.GetOrigin());
          }
        }
      }

      FrameworkElement CodeField = ElementFinder.FindElementByGroup(Window, Group, FieldKind.Code);
      // Unlike precision and origin, a code equal to the automatic text is not cleared, only left
      // out of the field.
      if (CodeField != null && Point.GetCode() != (GPntCode)GetDefaultLabel() && CodeField.IsEnabled)
      {
        Window.SetCodeField(Group, Point.GetCode());
      }
    }
    #endregion

    #region Coordinates
    // Coordinates A and B are always written; C is written only when the point has one and an
    // enabled Z field exists.
    Window.SetCoordinateField(Group, Point.GetCoordinateA());
    Window.SetCoordinateField(Group, Point.GetCoordinateB());
    if (Point.HasCoordinateC())
    {
      FrameworkElement ZField = ElementFinder.FindElementByGroup(Window, Group, FieldKind.Z);
      if (ZField != null && ZField.IsEnabled)
      {
        Window.SetCoordinateField(Group, Point.GetCoordinateC());
      }
    }
    #endregion

    // The instrument is keyed Applied and published before the change is raised; under
    // ConfirmAfterApply the same instrument object is re-keyed Confirmed and published again.
    aRecord.GetInstrument().SetKey(EventKind.Applied);
    aRecord.GetInstrument().SetTarget(Group);
    Window.Publish(aRecord.GetInstrument());
    Window.RaiseChanged(aRecord);

    if ((Flags & HostFlags.ConfirmAfterApply) != 0)
    {
      aRecord.GetInstrument().SetKey(EventKind.Confirmed);
      Window.Publish(aRecord.GetInstrument());
    }
    if ((Flags & HostFlags.ForwardInstrument) != 0)
    {
      Window.Forward(aRecord.GetInstrument());
    }

    // AlwaysSubmit takes precedence; otherwise SubmitOnLastGroup submits only when no later group
    // has a capture button.
    if ((Flags & HostFlags.AlwaysSubmit) != 0)
    {
      Window.Submit(null);
    }
    else if ((Flags & HostFlags.SubmitOnLastGroup) != 0 && IsLastGroup(Window))
    {
      Window.Submit(null);
    }

    if ((Flags & HostFlags.StayOnGroup) == 0)
    {
      MoveToNextGroup(Window);
    }
  }

  /// <summary>
  /// When aWindow is the target, turns capture on in the lowest-numbered group from 0 to 19 that
  /// has a capture button.
  /// </summary>
  public static void ClearCapture(FieldFormWindow aWindow)
  {
    if (sTarget == null)
    {
      return;
    }
    if (!object.ReferenceEquals(sTarget.First(), aWindow))
    {
      return;
    }

    for (int Group = 0; Group < 20; Group++)
    {
      if (ElementFinder.FindElementByGroup(aWindow, (ControlGroup)Group, FieldKind.BtnMouseCapture) != null)
      {
        SetCapture(aWindow, (ControlGroup)Group, CaptureMode.On);
        return;
      }
    }
  }

  static bool IsLastGroup(FieldFormWindow aWindow)
  {
    return !FindNextGroup(aWindow).HasValue();
  }

  // Finds the next control group after the current one that has a capture button.
  static ControlGroup FindNextGroup(FieldFormWindow aWindow)
  {
    ControlGroup Current = (ControlGroup)0;
    if (sTarget != null)
    {
      Current = sTarget.Second();
    }

    // The search begins after the current group, and with no target it begins at group 1. Example:
    // if the current group is 3 and groups 2 and 6 have capture buttons, group 6 is returned.
    for (int Group = Current.GetIndex() + 1; Group < 20; Group++)
    {
      if (ElementFinder.FindElementByGroup(aWindow, (ControlGroup)Group, FieldKind.BtnMouseCapture) != null)
      {
        return new ControlGroup(Group);
      }
    }
    return ControlGroup.GetNone();
  }

  static void MoveToNextGroup(FieldFormWindow aWindow)
  {
    ControlGroup Next = FindNextGroup(aWindow);
    if (Next.HasValue())
    {
      SetCapture(aWindow, (ControlGroup)Next.GetIndex(), CaptureMode.On);
      return;
    }

    // With no later group and CloseWhenDone set, capture is switched off in the current group, and
    // deactivation is queued at ContextIdle so it runs after the current dispatcher work.
    if ((aWindow.GetDocument() & HostFlags.CloseWhenDone) != 0)
    {
      SetCapture(aWindow, sTarget.Second(), CaptureMode.Off);
      aWindow.Dispatcher.BeginInvoke(new Action(() => SetActive(false)), DispatcherPriority.ContextIdle);
    }
  }

  /// <summary>
  /// ApplyState is wrapped in this delegate for Dispatcher.Invoke.
  /// </summary>
  public delegate void StateCallback(StationRecord aRecord);
}
