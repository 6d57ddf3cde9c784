using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;



namespace Views { public sealed class QuickInputPage : InputPageBase, System.Windows.Markup.IComponentConnector { private readonly string titleText = "3. Select secondary";
private readonly string descriptionText = "เลือกทิศ";private readonly ItemSource itemSource = AppServices.maj();private readonly ConnectionOptions connectionOptions = new ConnectionOptions();
private readonly FieldRules fieldRules = new FieldRules();
private static readonly string[] directionNames = { "ซ้าย", "ขวา", "ล่าง", "บน", "Left", "Rigth", "Down", "Up" };
private static readonly BindingSet fieldSet = new BindingSet (new BindingItem[] { new BindingItem(EditorFields.PrimaryField, PropertyIds.vba(), BindingOptions.BindingOption.None),new BindingItem(EditorFields.CategoryField, PropertyIds.vaz(), BindingOptions.BindingOption.None),new BindingItem(EditorFields.SecondaryField, PropertyIds.vat(), BindingOptions.BindingOption.None),new BindingItem(EditorFields.TertiaryField, PropertyIds.vas(), BindingOptions.BindingOption.None),new BindingItem(EditorFields.QuaternaryField, PropertyIds.vbc(), BindingOptions.BindingOption.None),new BindingItem(EditorFields.FlagField, PropertyIds.vaw(), BindingOptions.BindingOption.None),new BindingItem(EditorFields.AddButton, PropertyIds.vau(), BindingOptions.BindingOption.None),new BindingItem(EditorFields.RemoveButton, PropertyIds.vav(), BindingOptions.BindingOption.None),new BindingItem(EditorFields.NoteField, PropertyIds.vbd(), BindingOptions.BindingOption.None),new BindingItem(EditorFields.CommentField, PropertyIds.vbb(), BindingOptions.BindingOption.None),new BindingItem(EditorFields.SaveButton, PropertyIds.vbe(), BindingOptions.BindingOption.None),new BindingItem(EditorFields.ResetButton, PropertyIds.vbf(), BindingOptions.BindingOption.None) });private bool _contentLoaded;

public QuickInputPage() {
this.InitializeComponent();
elq(EditorFields.SecondaryField, ContentEvents.ContentsChanged, new Handlers.ChangeHandler(OnContentsChanged));
elq(EditorFields.TertiaryField, ContentEvents.ContentsChanged, new Handlers.ChangeHandler(OnContentsChanged));
elq(EditorFields.QuaternaryField, ContentEvents.ContentsChanged, new Handlers.ChangeHandler(OnContentsChanged));
elq(EditorFields.FlagField, ContentEvents.ContentsChanged, new Handlers.ChangeHandler(OnContentsChanged));
elq(EditorFields.NoteField, ContentEvents.ContentsChanged, new Handlers.ChangeHandler(OnContentsChanged));
opg(EditorFields.SecondaryField, StringLookup.lih(-1417679330));
opg(EditorFields.QuaternaryField, StringLookup.lih(-1417736290));
opg(EditorFields.NoteField, fieldRules.sam());
opg(EditorFields.CommentField, fieldRules.sao());
opg(EditorFields.FlagField, fieldRules.saq());
foreach (string name in itemSource.__n9bcd74619200e436a145bbc8()) {
ema(EditorFields.PrimaryField, name);
}
int count = emg(EditorFields.PrimaryField);
bool found = false;
foreach (string direction in directionNames) {
for (int i = 0; i < count && !found; i++) {
if (direction.Equals(emf(EditorFields.PrimaryField, i) as string, StringComparison.InvariantCultureIgnoreCase)) {
emb(EditorFields.PrimaryField, i);
found = true;
break;
}
}
}
foreach (Choice choice in ChoiceCatalog.aacu) {
ema(EditorFields.CategoryField, choice);
}
}

[System.Diagnostics.DebuggerNonUserCodeAttribute(), System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
internal System.Delegate CreateHandler(System.Type delegateType, string handler) {
    return System.Delegate.CreateDelegate(delegateType, this, handler);
}
[System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0"), System.Diagnostics.DebuggerNonUserCodeAttribute()]
public void InitializeComponent() {
if (this._contentLoaded) {
return;
}
this._contentLoaded = true;
System.Uri resourceLocater = new System.Uri("/Zalsatra;Component/quicklist/quickinput.xaml", System.UriKind.Relative);
#line 1 "..\..\..\QuickList\QuickInput.xaml"
System.Windows.Application.LoadComponent(this, resourceLocater);
#line default
#line hidden
}

[System.Diagnostics.DebuggerNonUserCodeAttribute(), System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0"), System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
this._contentLoaded = true;
}


internal sealed class EditorFields : ColumnKeyBase{ internal static readonly DataKey ListGroup = new DataKey(0);internal static readonly DataKey ActionGroup = new DataKey(1);internal static readonly DataKey DetailGroup = new DataKey(2);internal static readonly PropertyBinding PrimaryField = new PropertyBinding(ListGroup, ControlNames.Edit1); internal static readonly PropertyBinding CategoryField = new PropertyBinding(ListGroup, ControlNames.Edit2); internal static readonly PropertyBinding SecondaryField = new PropertyBinding(ListGroup, ControlNames.Edit3); internal static readonly PropertyBinding TertiaryField = new PropertyBinding(ListGroup, ControlNames.Edit4); internal static readonly PropertyBinding QuaternaryField = new PropertyBinding(ListGroup, ControlNames.Edit5); internal static readonly PropertyBinding FlagField = new PropertyBinding(ActionGroup, ControlNames.Edit1); internal static readonly PropertyBinding AddButton = new PropertyBinding(ActionGroup, ControlNames.Button1); internal static readonly PropertyBinding RemoveButton = new PropertyBinding(ActionGroup, ControlNames.Button2); internal static readonly PropertyBinding NoteField = new PropertyBinding(DetailGroup, ControlNames.Edit1); internal static readonly PropertyBinding CommentField = new PropertyBinding(DetailGroup, ControlNames.Edit2); internal static readonly PropertyBinding SaveButton = new PropertyBinding(DetailGroup, ControlNames.Button1); internal static readonly PropertyBinding ResetButton = new PropertyBinding(DetailGroup, ControlNames.Button2);}
[System.Runtime.CompilerServices.SpecialNameAttribute()]
public override string GetTitle() {
return titleText;
}

[System.Runtime.CompilerServices.SpecialNameAttribute()]
public override string GetDescription() {
return descriptionText;
}

public override bool TryHandleRow(int row) {
opg(EditorFields.TertiaryField, "2002");
return true;
}

[System.Runtime.CompilerServices.SpecialNameAttribute()]
public override BindingSet GetFieldSet() {
return fieldSet;
}

public void OnContentsChanged(PropertyBinding key, RowInfo row) {
UpdateButtonStates();
}

internal override void HandleCommand(CommandArgs args) {
if (args.mmj() == CellKind.ValueChanged) {
if (args.xsi() == EditorFields.PrimaryField) {
emb(EditorFields.CategoryField, -1);
string nc = eoc(EditorFields.PrimaryField, FormatStyle.LookupFlags.Unit, null);
if (!(string.IsNullOrWhiteSpace(nc))) {
nc = nc.ToLower();
for (int i = 0; i < ChoiceCatalog.aacu.Length; i++) {
string kcd = ChoiceCatalog.aacu[i].nid();
if (nc.Contains(kcd.ToLower())) {
emb(EditorFields.CategoryField, i);
break;
}
}
}
}
UpdateButtonStates();
}
if (args.mmj() == CellKind.ButtonClick) {
if (args.xsi() == EditorFields.AddButton) {
if (CommitEdits((CommandArgs)CellKind.Validate)) {
ChangeApplier.nhl(connectionOptions, fieldRules);
}
}
else if (args.xsi() == EditorFields.RemoveButton) {
if (CommitEdits((CommandArgs)CellKind.Validate)) {
ChangeApplier.nhm(connectionOptions, fieldRules);
}
}
else if (args.xsi() == EditorFields.SaveButton) {
if (CommitEdits((CommandArgs)CellKind.Validate)) {
ChangeApplier.nhn(connectionOptions, fieldRules);
}
}
else if (args.xsi() == EditorFields.ResetButton) {
if (CommitEdits((CommandArgs)CellKind.Validate)) {
ChangeApplier.nho(connectionOptions, fieldRules);
}
}
}
}

public override void UpdateButtonStates() {
eli(EditorFields.AddButton);
eli(EditorFields.RemoveButton);
eli(EditorFields.SaveButton);
eli(EditorFields.ResetButton);
if (emc(EditorFields.PrimaryField) < 0) {
elh(EditorFields.AddButton, AppInfo.abjk());
elh(EditorFields.RemoveButton, AppInfo.abjk());
elh(EditorFields.SaveButton, AppInfo.abjk());
elh(EditorFields.ResetButton, AppInfo.abjk());
}
if (emc(EditorFields.CategoryField) < 0) {
elh(EditorFields.AddButton, AppInfo.abjj());
elh(EditorFields.RemoveButton, AppInfo.abjj());
elh(EditorFields.SaveButton, AppInfo.abjj());
elh(EditorFields.ResetButton, AppInfo.abjj());
}
if (emz(EditorFields.SecondaryField)) {
elh(EditorFields.AddButton, AppInfo.abjh());
elh(EditorFields.RemoveButton, AppInfo.abjh());
elh(EditorFields.SaveButton, AppInfo.abjh());
elh(EditorFields.ResetButton, AppInfo.abjh());
}
if (emz(EditorFields.TertiaryField)) {
elh(EditorFields.AddButton, AppInfo.abjg());
elh(EditorFields.RemoveButton, AppInfo.abjg());
elh(EditorFields.SaveButton, AppInfo.abjg());
elh(EditorFields.ResetButton, AppInfo.abjg());
}
if (emz(EditorFields.QuaternaryField)) {
elh(EditorFields.AddButton, AppInfo.abjm());
elh(EditorFields.RemoveButton, AppInfo.abjm());
elh(EditorFields.SaveButton, AppInfo.abjm());
elh(EditorFields.ResetButton, AppInfo.abjm());
}
if (emz(EditorFields.FlagField)) {
elh(EditorFields.AddButton, AppInfo.abji());
elh(EditorFields.RemoveButton, AppInfo.abji());
elh(EditorFields.SaveButton, AppInfo.abji());
elh(EditorFields.ResetButton, AppInfo.abji());
}
if (emz(EditorFields.NoteField)) {
elh(EditorFields.SaveButton, AppInfo.abjn());
elh(EditorFields.ResetButton, AppInfo.abjn());
}
}

internal override bool CommitEdits(CommandArgs args) {
connectionOptions.abvy(eoc(EditorFields.PrimaryField, FormatStyle.LookupFlags.Unit, null));
connectionOptions.abwa((emd(EditorFields.CategoryField) as Choice));
connectionOptions.abwe(eoc(EditorFields.SecondaryField, FormatStyle.LookupFlags.Unit, null));
connectionOptions.abwg(eoc(EditorFields.TertiaryField, FormatStyle.LookupFlags.Unit, null));
connectionOptions.abwc(eoc(EditorFields.QuaternaryField, FormatStyle.LookupFlags.Unit, null));
fieldRules.sar(eoc(EditorFields.FlagField, FormatStyle.LookupFlags.Unit, null));
fieldRules.san(eoc(EditorFields.NoteField, FormatStyle.LookupFlags.Unit, null));
fieldRules.sap(eoc(EditorFields.CommentField, FormatStyle.LookupFlags.Unit, null));
return true;
}

internal override CommandResult GetResultKind(CommandArgs args) {
return CommandResult.Handled;
}
}
}
