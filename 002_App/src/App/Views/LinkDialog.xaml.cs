/*
 * Dialog that shows an UpdateClient's two URLs in two edit boxes and turns the second URL into a
 * clickable link. The client comes from the caller or, in TryLoadDefaults, from AppHelpers values.
 * Confirm and Cancel set DialogResult and close the dialog.
 */
#pragma warning disable CS0108

using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Windows.Controls;

namespace App.Views;

public sealed partial class LinkDialog : DialogBase
{

	/// <summary>
	/// Ties the two edits and two buttons to column slot 0. HandleCommand matches click sources
	/// against these instances.
	/// </summary>
	private sealed class Commands : ControlBindingBase
	{
		internal static readonly ColumnSlot CommandGroup;
		internal static ControlBinding FirstEditCommand;
		internal static ControlBinding SecondEditCommand;
		internal static ControlBinding ConfirmCommand;
		internal static ControlBinding CancelCommand;
		static Commands()
		{
			CommandGroup = new ColumnSlot(0);
			FirstEditCommand = new ControlBinding(CommandGroup, ControlKind.Edit1);
			SecondEditCommand = new ControlBinding(CommandGroup, ControlKind.Edit2);
			ConfirmCommand = new ControlBinding(CommandGroup, ControlKind.Button1);
			CancelCommand = new ControlBinding(CommandGroup, ControlKind.Button2);
		}
	}

	private readonly string viewKey = ResourceLookup.LookupString(1405726517);

	public LinkDialog()
	{
		InitializeComponent();
		base.ShowInTaskbar = true;
	}

	internal LinkDialog(UpdateClient client)
		: this()
	{
		ApplyUrls(client);
	}

	public override string GetViewKey()
	{
		return viewKey;
	}

	public override bool TryLoadDefaults(int mode)
	{
		// Builds a new client from AppHelpers values. The mode argument is ignored, and the method
		// always returns true.
		UpdateClient r = new UpdateClient();
		r.SetResourceUrl(AppHelpers.GetProjectKeyTemplate());
		r.SetUpdateUrl(AppHelpers.GetNamespaceKey());
		UpdateClient m = r;
		ApplyUrls(m);
		return true;
	}

	private void ApplyUrls(UpdateClient client)
	{
		SetText(Commands.FirstEditCommand, client.GetResourceUrl());
		SetText(Commands.SecondEditCommand, client.GetUpdateUrl());
		// new Uri throws on a null, relative or malformed URL, after both edits have already been
		// filled.
		NavigationLink.NavigateUri = new Uri(client.GetUpdateUrl());
	}

	internal override void HandleCommand(CommandArgs args)
	{
		if (args.GetKey() == CommandId.Click)
		{
			if (args.GetSource() == Commands.ConfirmCommand)
			{
				base.DialogResult = true;
				Close();
			}
			if (args.GetSource() == Commands.CancelCommand)
			{
				base.DialogResult = false;
				Close();
			}
		}
	}

	private void OnLinkRequestNavigate(object sender, RequestNavigateEventArgs e)
	{
		ProcessLauncher.OpenUrl(e.Uri);
		// Marking the event handled stops the hyperlink's own navigation, because ProcessLauncher
		// opens the URL instead.
		e.Handled = true;
	}

	internal override ResultCode GetResultKind(CommandArgs args)
	{
		// Every command reports Accepted, whatever its source.
		return ResultCode.Accepted;
	}
}
