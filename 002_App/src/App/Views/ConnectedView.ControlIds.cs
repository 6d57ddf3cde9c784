/*
 * Builds a fixed table of static readonly identifiers for the nested ControlIds class of
 * ConnectedView. Each ColumnSlot is made from an integer, and each ControlBinding pairs one of
 * those slots with a member of ControlNames. The fields are set once, when the type is
 * initialized, and the initializers below run from top to bottom, so every binding must stand
 * below the slot it reads. Slots are laid out in hundreds. The slot at N*100 carries the
 * DialogTabN binding, and the slots just above it in the same hundred carry bindings to names such
 * as Control1, Edit1 and Button1.
 */
namespace App.Views
{
    public sealed partial class ConnectedView
    {
        internal sealed partial class ControlIds : ControlBindingBase
        {
            /// <summary>
            /// First tab slot. The integer passed to ColumnSlot matches the suffix of the field
            /// name, so PageGroup100 holds 100; every slot field here keeps that match. Each slot
            /// number occurs once, across the ranges from 100 up to 1303.
            /// </summary>
            internal static readonly ColumnSlot PageGroup100 = new ColumnSlot(100);
            /// <summary>
            /// This is declared straight after PageGroup100 because its initializer reads that
            /// field. A read of a static field whose initializer has not yet run yields the field's
            /// default value, not the slot built above. Each of the thirteen tab slots gets exactly
            /// one binding, DialogTab1 through DialogTab13, and the tab number is the slot number
            /// divided by 100: 100 gives Tab1, 1300 gives Tab13.
            /// </summary>
            internal static readonly ControlBinding PageGroup100Tab1 = new ControlBinding(PageGroup100, ControlNames.DialogTab1);
            /// <summary>
            /// All group slots for the 100 range are created here, ahead of their bindings, which
            /// start at PageGroup101Control1. The numbering runs 101 to 112 and then jumps to 120
            /// through 124, with no slot for 113 to 119.
            /// </summary>
            internal static readonly ColumnSlot PageGroup101 = new ColumnSlot(101);
            internal static readonly ColumnSlot PageGroup102 = new ColumnSlot(102);
            internal static readonly ColumnSlot PageGroup103 = new ColumnSlot(103);
            internal static readonly ColumnSlot PageGroup104 = new ColumnSlot(104);
            internal static readonly ColumnSlot PageGroup105 = new ColumnSlot(105);
            internal static readonly ColumnSlot PageGroup106 = new ColumnSlot(106);
            internal static readonly ColumnSlot PageGroup107 = new ColumnSlot(107);
            internal static readonly ColumnSlot PageGroup108 = new ColumnSlot(108);
            internal static readonly ColumnSlot PageGroup109 = new ColumnSlot(109);
            internal static readonly ColumnSlot PageGroup110 = new ColumnSlot(110);
            internal static readonly ColumnSlot PageGroup111 = new ColumnSlot(111);
            internal static readonly ColumnSlot PageGroup112 = new ColumnSlot(112);
            /// <summary>
            /// The second run, 120 to 124, is a separate block of numbers within the same hundred.
            /// Its bindings come after those of 101 to 112 and not in numeric order (123 before
            /// 121). That is harmless because every one of these slots is already set by the time
            /// any binding reads it.
            /// </summary>
            internal static readonly ColumnSlot PageGroup120 = new ColumnSlot(120);
            internal static readonly ColumnSlot PageGroup121 = new ColumnSlot(121);
            internal static readonly ColumnSlot PageGroup122 = new ColumnSlot(122);
            internal static readonly ColumnSlot PageGroup123 = new ColumnSlot(123);
            internal static readonly ColumnSlot PageGroup124 = new ColumnSlot(124);
            /// <summary>
            /// The same ControlNames member is reused under many slots: Control1 alone is paired
            /// with 101, 102, 103 and many more below. A name by itself therefore does not single
            /// out a binding; only the slot it is paired with does. No slot-name pair is declared
            /// twice.
            /// </summary>
            internal static readonly ControlBinding PageGroup101Control1 = new ControlBinding(PageGroup101, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup101Control2 = new ControlBinding(PageGroup101, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup102Control1 = new ControlBinding(PageGroup102, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup102Control2 = new ControlBinding(PageGroup102, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup102Control3 = new ControlBinding(PageGroup102, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup102Control4 = new ControlBinding(PageGroup102, ControlNames.Control4);
            internal static readonly ControlBinding PageGroup103Control1 = new ControlBinding(PageGroup103, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup103Control2 = new ControlBinding(PageGroup103, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup104Control1 = new ControlBinding(PageGroup104, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup104Control2 = new ControlBinding(PageGroup104, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup104Control3 = new ControlBinding(PageGroup104, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup104Control4 = new ControlBinding(PageGroup104, ControlNames.Control4);
            internal static readonly ControlBinding PageGroup104Control5 = new ControlBinding(PageGroup104, ControlNames.Control5);
            internal static readonly ControlBinding PageGroup104Control6 = new ControlBinding(PageGroup104, ControlNames.Control6);
            /// <summary>
            /// Slot 104 ends with seven bindings, Control1 to Control6 plus Button1, the most in
            /// the 100 range. Slot 105 follows with six, mixing Control1 to Control5 with Edit1.
            /// </summary>
            internal static readonly ControlBinding PageGroup104Button1 = new ControlBinding(PageGroup104, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup105Control1 = new ControlBinding(PageGroup105, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup105Control2 = new ControlBinding(PageGroup105, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup105Control3 = new ControlBinding(PageGroup105, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup105Control4 = new ControlBinding(PageGroup105, ControlNames.Control4);
            internal static readonly ControlBinding PageGroup105Control5 = new ControlBinding(PageGroup105, ControlNames.Control5);
            internal static readonly ControlBinding PageGroup105Edit1 = new ControlBinding(PageGroup105, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup106Control1 = new ControlBinding(PageGroup106, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup106Control2 = new ControlBinding(PageGroup106, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup107Control1 = new ControlBinding(PageGroup107, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup107Control2 = new ControlBinding(PageGroup107, ControlNames.Control2);
            /// <summary>
            /// Slots 108 through 112 share one shape: Edit1 followed by Button1, Button2 and
            /// Button3. That makes four bindings each and twenty across the five slots, so a layout
            /// change to one of them has four siblings built the same way.
            /// </summary>
            internal static readonly ControlBinding PageGroup108Edit1 = new ControlBinding(PageGroup108, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup108Button1 = new ControlBinding(PageGroup108, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup108Button2 = new ControlBinding(PageGroup108, ControlNames.Button2);
            internal static readonly ControlBinding PageGroup108Button3 = new ControlBinding(PageGroup108, ControlNames.Button3);
            internal static readonly ControlBinding PageGroup109Edit1 = new ControlBinding(PageGroup109, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup109Button1 = new ControlBinding(PageGroup109, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup109Button2 = new ControlBinding(PageGroup109, ControlNames.Button2);
            internal static readonly ControlBinding PageGroup109Button3 = new ControlBinding(PageGroup109, ControlNames.Button3);
            internal static readonly ControlBinding PageGroup110Edit1 = new ControlBinding(PageGroup110, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup110Button1 = new ControlBinding(PageGroup110, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup110Button2 = new ControlBinding(PageGroup110, ControlNames.Button2);
            internal static readonly ControlBinding PageGroup110Button3 = new ControlBinding(PageGroup110, ControlNames.Button3);
            internal static readonly ControlBinding PageGroup111Edit1 = new ControlBinding(PageGroup111, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup111Button1 = new ControlBinding(PageGroup111, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup111Button2 = new ControlBinding(PageGroup111, ControlNames.Button2);
            internal static readonly ControlBinding PageGroup111Button3 = new ControlBinding(PageGroup111, ControlNames.Button3);
            internal static readonly ControlBinding PageGroup112Edit1 = new ControlBinding(PageGroup112, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup112Button1 = new ControlBinding(PageGroup112, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup112Button2 = new ControlBinding(PageGroup112, ControlNames.Button2);
            internal static readonly ControlBinding PageGroup112Button3 = new ControlBinding(PageGroup112, ControlNames.Button3);
            /// <summary>
            /// Slot 120 gets a single binding, Edit1. Slots 121, 122 and 124 each pair Button1 with
            /// Button2, and 123 has Button1 only.
            /// </summary>
            internal static readonly ControlBinding PageGroup120Edit1 = new ControlBinding(PageGroup120, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup123Button1 = new ControlBinding(PageGroup123, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup121Button1 = new ControlBinding(PageGroup121, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup121Button2 = new ControlBinding(PageGroup121, ControlNames.Button2);
            internal static readonly ControlBinding PageGroup122Button1 = new ControlBinding(PageGroup122, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup122Button2 = new ControlBinding(PageGroup122, ControlNames.Button2);
            internal static readonly ControlBinding PageGroup124Button1 = new ControlBinding(PageGroup124, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup124Button2 = new ControlBinding(PageGroup124, ControlNames.Button2);
            /// <summary>
            /// Second tab, following the same pattern: the tab slot, then its DialogTab2 binding,
            /// then group slots 201 to 211 with no gap in their numbering.
            /// </summary>
            internal static readonly ColumnSlot PageGroup200 = new ColumnSlot(200);
            internal static readonly ControlBinding PageGroup200Tab2 = new ControlBinding(PageGroup200, ControlNames.DialogTab2);
            internal static readonly ColumnSlot PageGroup201 = new ColumnSlot(201);
            internal static readonly ColumnSlot PageGroup202 = new ColumnSlot(202);
            internal static readonly ColumnSlot PageGroup203 = new ColumnSlot(203);
            internal static readonly ColumnSlot PageGroup204 = new ColumnSlot(204);
            internal static readonly ColumnSlot PageGroup205 = new ColumnSlot(205);
            internal static readonly ColumnSlot PageGroup206 = new ColumnSlot(206);
            internal static readonly ColumnSlot PageGroup207 = new ColumnSlot(207);
            internal static readonly ColumnSlot PageGroup208 = new ColumnSlot(208);
            internal static readonly ColumnSlot PageGroup209 = new ColumnSlot(209);
            internal static readonly ColumnSlot PageGroup210 = new ColumnSlot(210);
            internal static readonly ColumnSlot PageGroup211 = new ColumnSlot(211);
            /// <summary>
            /// Slot 201 takes Edit1 to Edit6 and slot 202 takes Control1 to Control8. At eight
            /// bindings, 202 holds the most of any slot in the 200 range.
            /// </summary>
            internal static readonly ControlBinding PageGroup201Edit1 = new ControlBinding(PageGroup201, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup201Edit2 = new ControlBinding(PageGroup201, ControlNames.Edit2);
            internal static readonly ControlBinding PageGroup201Edit3 = new ControlBinding(PageGroup201, ControlNames.Edit3);
            internal static readonly ControlBinding PageGroup201Edit4 = new ControlBinding(PageGroup201, ControlNames.Edit4);
            internal static readonly ControlBinding PageGroup201Edit5 = new ControlBinding(PageGroup201, ControlNames.Edit5);
            internal static readonly ControlBinding PageGroup201Edit6 = new ControlBinding(PageGroup201, ControlNames.Edit6);
            internal static readonly ControlBinding PageGroup202Control1 = new ControlBinding(PageGroup202, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup202Control2 = new ControlBinding(PageGroup202, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup202Control3 = new ControlBinding(PageGroup202, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup202Control4 = new ControlBinding(PageGroup202, ControlNames.Control4);
            internal static readonly ControlBinding PageGroup202Control5 = new ControlBinding(PageGroup202, ControlNames.Control5);
            internal static readonly ControlBinding PageGroup202Control6 = new ControlBinding(PageGroup202, ControlNames.Control6);
            internal static readonly ControlBinding PageGroup202Control7 = new ControlBinding(PageGroup202, ControlNames.Control7);
            internal static readonly ControlBinding PageGroup202Control8 = new ControlBinding(PageGroup202, ControlNames.Control8);
            internal static readonly ControlBinding PageGroup203Edit1 = new ControlBinding(PageGroup203, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup204Control1 = new ControlBinding(PageGroup204, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup204Control2 = new ControlBinding(PageGroup204, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup205Control1 = new ControlBinding(PageGroup205, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup205Control2 = new ControlBinding(PageGroup205, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup205Control3 = new ControlBinding(PageGroup205, ControlNames.Control3);
            /// <summary>
            /// Names under one slot need not form an unbroken run. Slot 205 binds Control1,
            /// Control2, Control3 and Control5, while slot 206 binds Control2 to Control4 together
            /// with Edit1.
            /// </summary>
            internal static readonly ControlBinding PageGroup205Control5 = new ControlBinding(PageGroup205, ControlNames.Control5);
            internal static readonly ControlBinding PageGroup206Control2 = new ControlBinding(PageGroup206, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup206Control3 = new ControlBinding(PageGroup206, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup206Control4 = new ControlBinding(PageGroup206, ControlNames.Control4);
            internal static readonly ControlBinding PageGroup206Edit1 = new ControlBinding(PageGroup206, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup207Control1 = new ControlBinding(PageGroup207, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup207Control2 = new ControlBinding(PageGroup207, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup207Control3 = new ControlBinding(PageGroup207, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup208Control1 = new ControlBinding(PageGroup208, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup208Control2 = new ControlBinding(PageGroup208, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup208Control3 = new ControlBinding(PageGroup208, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup209Control1 = new ControlBinding(PageGroup209, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup209Control2 = new ControlBinding(PageGroup209, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup209Control3 = new ControlBinding(PageGroup209, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup209Control4 = new ControlBinding(PageGroup209, ControlNames.Control4);
            internal static readonly ControlBinding PageGroup210Control1 = new ControlBinding(PageGroup210, ControlNames.Control1);
            /// <summary>
            /// Slot 211 mixes kinds, Control1 with Edit1 and Edit2, and closes the 200 range with
            /// three bindings.
            /// </summary>
            internal static readonly ControlBinding PageGroup211Control1 = new ControlBinding(PageGroup211, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup211Edit1 = new ControlBinding(PageGroup211, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup211Edit2 = new ControlBinding(PageGroup211, ControlNames.Edit2);
            /// <summary>
            /// Third tab, with slots 300 to 307, laid out like the first two ranges. As everywhere
            /// in this table, each binding line sits below the slot field it reads.
            /// </summary>
            internal static readonly ColumnSlot PageGroup300 = new ColumnSlot(300);
            internal static readonly ControlBinding PageGroup300Tab3 = new ControlBinding(PageGroup300, ControlNames.DialogTab3);
            internal static readonly ColumnSlot PageGroup301 = new ColumnSlot(301);
            internal static readonly ColumnSlot PageGroup302 = new ColumnSlot(302);
            internal static readonly ColumnSlot PageGroup303 = new ColumnSlot(303);
            internal static readonly ColumnSlot PageGroup304 = new ColumnSlot(304);
            internal static readonly ColumnSlot PageGroup305 = new ColumnSlot(305);
            internal static readonly ColumnSlot PageGroup306 = new ColumnSlot(306);
            internal static readonly ColumnSlot PageGroup307 = new ColumnSlot(307);
            /// <summary>
            /// Slot 301 holds seven bindings, Control1 to Control6 and Edit1. Slots 302 and 303 end
            /// in Edit1 after two and three Control names, and 304 to 306 take Control1 and
            /// Control2.
            /// </summary>
            internal static readonly ControlBinding PageGroup301Control1 = new ControlBinding(PageGroup301, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup301Control2 = new ControlBinding(PageGroup301, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup301Control3 = new ControlBinding(PageGroup301, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup301Control4 = new ControlBinding(PageGroup301, ControlNames.Control4);
            internal static readonly ControlBinding PageGroup301Control5 = new ControlBinding(PageGroup301, ControlNames.Control5);
            internal static readonly ControlBinding PageGroup301Control6 = new ControlBinding(PageGroup301, ControlNames.Control6);
            internal static readonly ControlBinding PageGroup301Edit1 = new ControlBinding(PageGroup301, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup302Control1 = new ControlBinding(PageGroup302, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup302Control2 = new ControlBinding(PageGroup302, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup302Edit1 = new ControlBinding(PageGroup302, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup303Control1 = new ControlBinding(PageGroup303, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup303Control2 = new ControlBinding(PageGroup303, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup303Control3 = new ControlBinding(PageGroup303, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup303Edit1 = new ControlBinding(PageGroup303, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup304Control1 = new ControlBinding(PageGroup304, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup304Control2 = new ControlBinding(PageGroup304, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup305Control1 = new ControlBinding(PageGroup305, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup305Control2 = new ControlBinding(PageGroup305, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup306Control1 = new ControlBinding(PageGroup306, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup306Control2 = new ControlBinding(PageGroup306, ControlNames.Control2);
            /// <summary>
            /// The 1100 range is declared between the 300 and 400 ranges, out of numeric order.
            /// Initialization follows position in the class, so only a slot's place relative to its
            /// own bindings matters, not the order of the ranges.
            /// </summary>
            internal static readonly ColumnSlot PageGroup1100 = new ColumnSlot(1100);
            /// <summary>
            /// This is one of four tab bindings marked public, with those for 400, 600 and 700.
            /// Because ControlIds is internal, the field is still reachable only inside its
            /// assembly; the enclosing class caps the accessibility of its members.
            /// </summary>
            public static readonly ControlBinding PageGroup1100Tab11 = new ControlBinding(PageGroup1100, ControlNames.DialogTab11);
            internal static readonly ColumnSlot PageGroup1101 = new ColumnSlot(1101);
            internal static readonly ColumnSlot PageGroup1102 = new ColumnSlot(1102);
            internal static readonly ColumnSlot PageGroup1103 = new ColumnSlot(1103);
            internal static readonly ColumnSlot PageGroup1104 = new ColumnSlot(1104);
            internal static readonly ColumnSlot PageGroup1105 = new ColumnSlot(1105);
            internal static readonly ColumnSlot PageGroup1106 = new ColumnSlot(1106);
            /// <summary>
            /// Slot 1101 starts with Control1 and Button1 and gains Edit1 further down. Slot 1102
            /// carries Edit1, Control1 and three buttons, with Edit2 added below, and 1103 has
            /// Edit1 here and Edit2 below.
            /// </summary>
            internal static readonly ControlBinding PageGroup1101Control1 = new ControlBinding(PageGroup1101, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup1101Button1 = new ControlBinding(PageGroup1101, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup1102Edit1 = new ControlBinding(PageGroup1102, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup1102Control1 = new ControlBinding(PageGroup1102, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup1102Button1 = new ControlBinding(PageGroup1102, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup1102Button2 = new ControlBinding(PageGroup1102, ControlNames.Button2);
            internal static readonly ControlBinding PageGroup1102Button3 = new ControlBinding(PageGroup1102, ControlNames.Button3);
            internal static readonly ControlBinding PageGroup1103Edit1 = new ControlBinding(PageGroup1103, ControlNames.Edit1);
            /// <summary>
            /// Slots 1104 and 1105 each hold Edit1 to Edit3, and 1106 holds Edit1 and Edit2; no
            /// Control or Button names appear under these three.
            /// </summary>
            internal static readonly ControlBinding PageGroup1104Edit1 = new ControlBinding(PageGroup1104, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup1104Edit2 = new ControlBinding(PageGroup1104, ControlNames.Edit2);
            internal static readonly ControlBinding PageGroup1104Edit3 = new ControlBinding(PageGroup1104, ControlNames.Edit3);
            internal static readonly ControlBinding PageGroup1105Edit1 = new ControlBinding(PageGroup1105, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup1105Edit2 = new ControlBinding(PageGroup1105, ControlNames.Edit2);
            internal static readonly ControlBinding PageGroup1105Edit3 = new ControlBinding(PageGroup1105, ControlNames.Edit3);
            internal static readonly ControlBinding PageGroup1106Edit1 = new ControlBinding(PageGroup1106, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup1106Edit2 = new ControlBinding(PageGroup1106, ControlNames.Edit2);
            /// <summary>
            /// The 400 range has only two group slots, as do the 900 and 1000 ranges. Only the 1200
            /// range has fewer, with one.
            /// </summary>
            internal static readonly ColumnSlot PageGroup400 = new ColumnSlot(400);
            public static readonly ControlBinding PageGroup400Tab4 = new ControlBinding(PageGroup400, ControlNames.DialogTab4);
            internal static readonly ColumnSlot PageGroup401 = new ColumnSlot(401);
            internal static readonly ColumnSlot PageGroup402 = new ColumnSlot(402);
            /// <summary>
            /// Slot 401 binds Control1 together with six unnumbered names, Prefix, X, Y, Z, Type
            /// and Prec. That is the largest set of unnumbered names under any one slot here.
            /// </summary>
            internal static readonly ControlBinding PageGroup401Prefix = new ControlBinding(PageGroup401, ControlNames.Prefix);
            internal static readonly ControlBinding PageGroup401Control1 = new ControlBinding(PageGroup401, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup401X = new ControlBinding(PageGroup401, ControlNames.X);
            internal static readonly ControlBinding PageGroup401Y = new ControlBinding(PageGroup401, ControlNames.Y);
            internal static readonly ControlBinding PageGroup401Z = new ControlBinding(PageGroup401, ControlNames.Z);
            internal static readonly ControlBinding PageGroup401Type = new ControlBinding(PageGroup401, ControlNames.Type);
            internal static readonly ControlBinding PageGroup401Prec = new ControlBinding(PageGroup401, ControlNames.Prec);
            internal static readonly ControlBinding PageGroup402Control1 = new ControlBinding(PageGroup402, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup402Control2 = new ControlBinding(PageGroup402, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup402Control3 = new ControlBinding(PageGroup402, ControlNames.Control3);
            /// <summary>
            /// Fifth tab, with group slots 501 to 507 all declared before any of their bindings.
            /// </summary>
            internal static readonly ColumnSlot PageGroup500 = new ColumnSlot(500);
            internal static readonly ControlBinding PageGroup500Tab5 = new ControlBinding(PageGroup500, ControlNames.DialogTab5);
            internal static readonly ColumnSlot PageGroup501 = new ColumnSlot(501);
            internal static readonly ColumnSlot PageGroup502 = new ColumnSlot(502);
            internal static readonly ColumnSlot PageGroup503 = new ColumnSlot(503);
            internal static readonly ColumnSlot PageGroup504 = new ColumnSlot(504);
            internal static readonly ColumnSlot PageGroup505 = new ColumnSlot(505);
            internal static readonly ColumnSlot PageGroup506 = new ColumnSlot(506);
            internal static readonly ColumnSlot PageGroup507 = new ColumnSlot(507);
            internal static readonly ControlBinding PageGroup501Edit1 = new ControlBinding(PageGroup501, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup501Edit2 = new ControlBinding(PageGroup501, ControlNames.Edit2);
            internal static readonly ControlBinding PageGroup502Edit1 = new ControlBinding(PageGroup502, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup502Edit2 = new ControlBinding(PageGroup502, ControlNames.Edit2);
            internal static readonly ControlBinding PageGroup502Edit3 = new ControlBinding(PageGroup502, ControlNames.Edit3);
            internal static readonly ControlBinding PageGroup502Control1 = new ControlBinding(PageGroup502, ControlNames.Control1);
            /// <summary>
            /// Slot 503 pairs Control1 with HeightDifference. The same name is also bound under
            /// slots 611 and 612, and the slot in each pair keeps the three apart.
            /// </summary>
            internal static readonly ControlBinding PageGroup503Control1 = new ControlBinding(PageGroup503, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup503HeightDifference = new ControlBinding(PageGroup503, ControlNames.HeightDifference);
            internal static readonly ControlBinding PageGroup504Control1 = new ControlBinding(PageGroup504, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup505Control1 = new ControlBinding(PageGroup505, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup505Control2 = new ControlBinding(PageGroup505, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup505Control3 = new ControlBinding(PageGroup505, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup505Edit1 = new ControlBinding(PageGroup505, ControlNames.Edit1);
            /// <summary>
            /// Slot 505 has the widest set in the table. It holds Control1 to Control3, Edit1 and
            /// Control5 to Control9 here, and Control4 is declared in the later block, giving ten
            /// bindings in all.
            /// </summary>
            internal static readonly ControlBinding PageGroup505Control5 = new ControlBinding(PageGroup505, ControlNames.Control5);
            internal static readonly ControlBinding PageGroup505Control6 = new ControlBinding(PageGroup505, ControlNames.Control6);
            internal static readonly ControlBinding PageGroup505Control7 = new ControlBinding(PageGroup505, ControlNames.Control7);
            internal static readonly ControlBinding PageGroup505Control8 = new ControlBinding(PageGroup505, ControlNames.Control8);
            internal static readonly ControlBinding PageGroup505Control9 = new ControlBinding(PageGroup505, ControlNames.Control9);
            /// <summary>
            /// Slot 506 binds Control1, Control2, Control3 and Control5, and slot 507 binds a
            /// single Edit1.
            /// </summary>
            internal static readonly ControlBinding PageGroup506Control1 = new ControlBinding(PageGroup506, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup506Control2 = new ControlBinding(PageGroup506, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup506Control3 = new ControlBinding(PageGroup506, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup506Control5 = new ControlBinding(PageGroup506, ControlNames.Control5);
            internal static readonly ControlBinding PageGroup507Edit1 = new ControlBinding(PageGroup507, ControlNames.Edit1);
            /// <summary>
            /// Sixth tab, with twelve group slots, 601 to 612. By slot count it is second only to
            /// the 100 range, which has seventeen.
            /// </summary>
            internal static readonly ColumnSlot PageGroup600 = new ColumnSlot(600);
            public static readonly ControlBinding PageGroup600Tab6 = new ControlBinding(PageGroup600, ControlNames.DialogTab6);
            internal static readonly ColumnSlot PageGroup601 = new ColumnSlot(601);
            internal static readonly ColumnSlot PageGroup602 = new ColumnSlot(602);
            internal static readonly ColumnSlot PageGroup603 = new ColumnSlot(603);
            internal static readonly ColumnSlot PageGroup604 = new ColumnSlot(604);
            internal static readonly ColumnSlot PageGroup605 = new ColumnSlot(605);
            internal static readonly ColumnSlot PageGroup606 = new ColumnSlot(606);
            internal static readonly ColumnSlot PageGroup607 = new ColumnSlot(607);
            internal static readonly ColumnSlot PageGroup608 = new ColumnSlot(608);
            internal static readonly ColumnSlot PageGroup609 = new ColumnSlot(609);
            internal static readonly ColumnSlot PageGroup610 = new ColumnSlot(610);
            internal static readonly ColumnSlot PageGroup611 = new ColumnSlot(611);
            internal static readonly ColumnSlot PageGroup612 = new ColumnSlot(612);
            internal static readonly ControlBinding PageGroup601Edit1 = new ControlBinding(PageGroup601, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup601Control1 = new ControlBinding(PageGroup601, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup601Button1 = new ControlBinding(PageGroup601, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup601Button2 = new ControlBinding(PageGroup601, ControlNames.Button2);
            /// <summary>
            /// Each of slots 602 to 604 binds HzAngle, and each of 605 to 607 binds ZAngle, one
            /// name per slot at this point.
            /// </summary>
            internal static readonly ControlBinding PageGroup602HzAngle = new ControlBinding(PageGroup602, ControlNames.HzAngle);
            internal static readonly ControlBinding PageGroup603HzAngle = new ControlBinding(PageGroup603, ControlNames.HzAngle);
            internal static readonly ControlBinding PageGroup604HzAngle = new ControlBinding(PageGroup604, ControlNames.HzAngle);
            internal static readonly ControlBinding PageGroup605ZAngle = new ControlBinding(PageGroup605, ControlNames.ZAngle);
            internal static readonly ControlBinding PageGroup606ZAngle = new ControlBinding(PageGroup606, ControlNames.ZAngle);
            internal static readonly ControlBinding PageGroup607ZAngle = new ControlBinding(PageGroup607, ControlNames.ZAngle);
            internal static readonly ControlBinding PageGroup608Edit1 = new ControlBinding(PageGroup608, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup608Edit2 = new ControlBinding(PageGroup608, ControlNames.Edit2);
            internal static readonly ControlBinding PageGroup608Edit3 = new ControlBinding(PageGroup608, ControlNames.Edit3);
            /// <summary>
            /// Slots 609 and 610 each bind Dist, and slots 611 and 612 each bind HeightDifference.
            /// </summary>
            internal static readonly ControlBinding PageGroup609Dist = new ControlBinding(PageGroup609, ControlNames.Dist);
            internal static readonly ControlBinding PageGroup610Dist = new ControlBinding(PageGroup610, ControlNames.Dist);
            internal static readonly ControlBinding PageGroup611HeightDifference = new ControlBinding(PageGroup611, ControlNames.HeightDifference);
            internal static readonly ControlBinding PageGroup612HeightDifference = new ControlBinding(PageGroup612, ControlNames.HeightDifference);
            /// <summary>
            /// Seventh tab, with four group slots, 701 to 704.
            /// </summary>
            internal static readonly ColumnSlot PageGroup700 = new ColumnSlot(700);
            public static readonly ControlBinding PageGroup700Tab7 = new ControlBinding(PageGroup700, ControlNames.DialogTab7);
            internal static readonly ColumnSlot PageGroup701 = new ColumnSlot(701);
            internal static readonly ColumnSlot PageGroup702 = new ColumnSlot(702);
            internal static readonly ColumnSlot PageGroup703 = new ColumnSlot(703);
            internal static readonly ColumnSlot PageGroup704 = new ColumnSlot(704);
            /// <summary>
            /// Slots 701 and 702 open with the same five bindings: Edit1, Button1 to Button3 and
            /// Control1.
            /// </summary>
            internal static readonly ControlBinding PageGroup701Edit1 = new ControlBinding(PageGroup701, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup701Button1 = new ControlBinding(PageGroup701, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup701Button2 = new ControlBinding(PageGroup701, ControlNames.Button2);
            internal static readonly ControlBinding PageGroup701Button3 = new ControlBinding(PageGroup701, ControlNames.Button3);
            internal static readonly ControlBinding PageGroup701Control1 = new ControlBinding(PageGroup701, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup702Edit1 = new ControlBinding(PageGroup702, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup702Button1 = new ControlBinding(PageGroup702, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup702Button2 = new ControlBinding(PageGroup702, ControlNames.Button2);
            internal static readonly ControlBinding PageGroup702Button3 = new ControlBinding(PageGroup702, ControlNames.Button3);
            internal static readonly ControlBinding PageGroup702Control1 = new ControlBinding(PageGroup702, ControlNames.Control1);
            /// <summary>
            /// Slot 703 lists Control1 to Control3 before Edit1 to Edit3, and slot 704 starts with
            /// Control1 and Button1.
            /// </summary>
            internal static readonly ControlBinding PageGroup703Control1 = new ControlBinding(PageGroup703, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup703Control2 = new ControlBinding(PageGroup703, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup703Control3 = new ControlBinding(PageGroup703, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup703Edit1 = new ControlBinding(PageGroup703, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup703Edit2 = new ControlBinding(PageGroup703, ControlNames.Edit2);
            internal static readonly ControlBinding PageGroup703Edit3 = new ControlBinding(PageGroup703, ControlNames.Edit3);
            internal static readonly ControlBinding PageGroup704Control1 = new ControlBinding(PageGroup704, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup704Button1 = new ControlBinding(PageGroup704, ControlNames.Button1);
            /// <summary>
            /// Eighth tab, with group slots 801 to 803.
            /// </summary>
            internal static readonly ColumnSlot PageGroup800 = new ColumnSlot(800);
            internal static readonly ControlBinding PageGroup800Tab8 = new ControlBinding(PageGroup800, ControlNames.DialogTab8);
            internal static readonly ColumnSlot PageGroup801 = new ColumnSlot(801);
            internal static readonly ColumnSlot PageGroup802 = new ColumnSlot(802);
            internal static readonly ColumnSlot PageGroup803 = new ColumnSlot(803);
            /// <summary>
            /// Bindings for slot 803 come before those of 801 and 802. That works because all three
            /// slot fields are already initialized above; the only order that matters is slot
            /// before binding.
            /// </summary>
            internal static readonly ControlBinding PageGroup803Button1 = new ControlBinding(PageGroup803, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup803Button2 = new ControlBinding(PageGroup803, ControlNames.Button2);
            internal static readonly ControlBinding PageGroup801Control1 = new ControlBinding(PageGroup801, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup801Control2 = new ControlBinding(PageGroup801, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup801Control3 = new ControlBinding(PageGroup801, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup801Control4 = new ControlBinding(PageGroup801, ControlNames.Control4);
            internal static readonly ControlBinding PageGroup801Control5 = new ControlBinding(PageGroup801, ControlNames.Control5);
            internal static readonly ControlBinding PageGroup801Control6 = new ControlBinding(PageGroup801, ControlNames.Control6);
            internal static readonly ControlBinding PageGroup801Control7 = new ControlBinding(PageGroup801, ControlNames.Control7);
            internal static readonly ControlBinding PageGroup802Control1 = new ControlBinding(PageGroup802, ControlNames.Control1);
            /// <summary>
            /// Ninth tab, with two group slots.
            /// </summary>
            internal static readonly ColumnSlot PageGroup900 = new ColumnSlot(900);
            internal static readonly ControlBinding PageGroup900Tab9 = new ControlBinding(PageGroup900, ControlNames.DialogTab9);
            internal static readonly ColumnSlot PageGroup901 = new ColumnSlot(901);
            internal static readonly ColumnSlot PageGroup902 = new ColumnSlot(902);
            /// <summary>
            /// Slot 901 binds Edit1, Control1 and Edit2, the same three names slot 1001 binds. Slot
            /// 902 holds nine: Edit1, Control1 to Control5 and Button1 to Button3.
            /// </summary>
            internal static readonly ControlBinding PageGroup901Edit1 = new ControlBinding(PageGroup901, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup901Control1 = new ControlBinding(PageGroup901, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup901Edit2 = new ControlBinding(PageGroup901, ControlNames.Edit2);
            internal static readonly ControlBinding PageGroup902Edit1 = new ControlBinding(PageGroup902, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup902Control1 = new ControlBinding(PageGroup902, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup902Control2 = new ControlBinding(PageGroup902, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup902Control3 = new ControlBinding(PageGroup902, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup902Control4 = new ControlBinding(PageGroup902, ControlNames.Control4);
            internal static readonly ControlBinding PageGroup902Control5 = new ControlBinding(PageGroup902, ControlNames.Control5);
            internal static readonly ControlBinding PageGroup902Button1 = new ControlBinding(PageGroup902, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup902Button2 = new ControlBinding(PageGroup902, ControlNames.Button2);
            internal static readonly ControlBinding PageGroup902Button3 = new ControlBinding(PageGroup902, ControlNames.Button3);
            /// <summary>
            /// Tenth tab. Its two group slots mirror the 900 range in number, but slot 1002 differs
            /// from slot 902 in content.
            /// </summary>
            internal static readonly ColumnSlot PageGroup1000 = new ColumnSlot(1000);
            internal static readonly ControlBinding PageGroup1000Tab10 = new ControlBinding(PageGroup1000, ControlNames.DialogTab10);
            internal static readonly ColumnSlot PageGroup1001 = new ColumnSlot(1001);
            internal static readonly ColumnSlot PageGroup1002 = new ColumnSlot(1002);
            internal static readonly ControlBinding PageGroup1001Edit1 = new ControlBinding(PageGroup1001, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup1001Control1 = new ControlBinding(PageGroup1001, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup1001Edit2 = new ControlBinding(PageGroup1001, ControlNames.Edit2);
            /// <summary>
            /// Slot 1002 has Edit1, Control2 and three buttons here, and its Control1 comes in the
            /// later block. A slot's full set is only known after reading to the end of the class.
            /// </summary>
            internal static readonly ControlBinding PageGroup1002Edit1 = new ControlBinding(PageGroup1002, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup1002Control2 = new ControlBinding(PageGroup1002, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup1002Button1 = new ControlBinding(PageGroup1002, ControlNames.Button1);
            internal static readonly ControlBinding PageGroup1002Button2 = new ControlBinding(PageGroup1002, ControlNames.Button2);
            internal static readonly ControlBinding PageGroup1002Button3 = new ControlBinding(PageGroup1002, ControlNames.Button3);
            /// <summary>
            /// In the 1300 range the tab slot and its three group slots are all created first, and
            /// the DialogTab13 binding follows them. In the other ranges the tab binding comes
            /// right after its slot. Both orders work because the tab binding reads only
            /// PageGroup1300.
            /// </summary>
            internal static readonly ColumnSlot PageGroup1300 = new ColumnSlot(1300);
            internal static readonly ColumnSlot PageGroup1301 = new ColumnSlot(1301);
            internal static readonly ColumnSlot PageGroup1302 = new ColumnSlot(1302);
            internal static readonly ColumnSlot PageGroup1303 = new ColumnSlot(1303);
            internal static readonly ControlBinding PageGroup1300Tab13 = new ControlBinding(PageGroup1300, ControlNames.DialogTab13);
            internal static readonly ControlBinding PageGroup1301Control1 = new ControlBinding(PageGroup1301, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup1301Control2 = new ControlBinding(PageGroup1301, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup1301Control3 = new ControlBinding(PageGroup1301, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup1301Control4 = new ControlBinding(PageGroup1301, ControlNames.Control4);
            /// <summary>
            /// Slot 1301 holds Control1 to Control4 and Edit1 to Edit3, and slot 1302 holds Edit1
            /// to Edit4.
            /// </summary>
            internal static readonly ControlBinding PageGroup1301Edit1 = new ControlBinding(PageGroup1301, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup1301Edit2 = new ControlBinding(PageGroup1301, ControlNames.Edit2);
            internal static readonly ControlBinding PageGroup1301Edit3 = new ControlBinding(PageGroup1301, ControlNames.Edit3);
            internal static readonly ControlBinding PageGroup1302Edit1 = new ControlBinding(PageGroup1302, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup1302Edit2 = new ControlBinding(PageGroup1302, ControlNames.Edit2);
            internal static readonly ControlBinding PageGroup1302Edit3 = new ControlBinding(PageGroup1302, ControlNames.Edit3);
            internal static readonly ControlBinding PageGroup1302Edit4 = new ControlBinding(PageGroup1302, ControlNames.Edit4);
            /// <summary>
            /// Slot 1303 binds Edit1, Edit2, Edit3 and then Edit10, with no Edit4 to Edit9 under
            /// it.
            /// </summary>
            internal static readonly ControlBinding PageGroup1303Edit1 = new ControlBinding(PageGroup1303, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup1303Edit2 = new ControlBinding(PageGroup1303, ControlNames.Edit2);
            internal static readonly ControlBinding PageGroup1303Edit3 = new ControlBinding(PageGroup1303, ControlNames.Edit3);
            internal static readonly ControlBinding PageGroup1303Edit10 = new ControlBinding(PageGroup1303, ControlNames.Edit10);
            /// <summary>
            /// The 1200 range is declared after the 1300 range, again out of numeric order. It is
            /// the smallest range: one group slot with Edit1 and Button1.
            /// </summary>
            internal static readonly ColumnSlot PageGroup1200 = new ColumnSlot(1200);
            internal static readonly ControlBinding PageGroup1200Tab12 = new ControlBinding(PageGroup1200, ControlNames.DialogTab12);
            internal static readonly ColumnSlot PageGroup1201 = new ColumnSlot(1201);
            internal static readonly ControlBinding PageGroup1201Edit1 = new ControlBinding(PageGroup1201, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup1201Button1 = new ControlBinding(PageGroup1201, ControlNames.Button1);
            /// <summary>
            /// Bindings the tab handlers use, by the same scheme: group field, then the control of the
            /// group. They stand after every group field, so each reads a group that is already set.
            /// </summary>
            internal static readonly ControlBinding PageGroup1002Control1 = new ControlBinding(PageGroup1002, ControlNames.Control1);
            /// <summary>
            /// Each field from here on adds a name to a slot that already has bindings higher up,
            /// and none repeats a pair declared above. For example, 1101 had Control1 and Button1
            /// and now also gets Edit1.
            /// </summary>
            internal static readonly ControlBinding PageGroup1101Edit1 = new ControlBinding(PageGroup1101, ControlNames.Edit1);
            internal static readonly ControlBinding PageGroup1102Edit2 = new ControlBinding(PageGroup1102, ControlNames.Edit2);
            internal static readonly ControlBinding PageGroup1103Edit2 = new ControlBinding(PageGroup1103, ControlNames.Edit2);
            /// <summary>
            /// Slot 305 grows from Control1 and Control2 to three bindings with Control3.
            /// </summary>
            internal static readonly ControlBinding PageGroup305Control3 = new ControlBinding(PageGroup305, ControlNames.Control3);
            /// <summary>
            /// With this line slot 401 reaches eight bindings.
            /// </summary>
            internal static readonly ControlBinding PageGroup401Control2 = new ControlBinding(PageGroup401, ControlNames.Control2);
            /// <summary>
            /// Slots 502 and 504 each gain Control2. Slot 502 ends with Edit1 to Edit3 plus
            /// Control1 and Control2, and 504 ends with Control1 and Control2.
            /// </summary>
            internal static readonly ControlBinding PageGroup502Control2 = new ControlBinding(PageGroup502, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup504Control2 = new ControlBinding(PageGroup504, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup505Control4 = new ControlBinding(PageGroup505, ControlNames.Control4);
            /// <summary>
            /// Slots 603 and 604 were bound to HzAngle above; each now also gets ZAngle. Slot 602
            /// keeps HzAngle alone, and 605 to 607 keep ZAngle alone.
            /// </summary>
            internal static readonly ControlBinding PageGroup603ZAngle = new ControlBinding(PageGroup603, ControlNames.ZAngle);
            internal static readonly ControlBinding PageGroup604ZAngle = new ControlBinding(PageGroup604, ControlNames.ZAngle);
            /// <summary>
            /// Slot 610 had only Dist. These three lines add Control1 to Control3, four bindings in
            /// all.
            /// </summary>
            internal static readonly ControlBinding PageGroup610Control1 = new ControlBinding(PageGroup610, ControlNames.Control1);
            internal static readonly ControlBinding PageGroup610Control2 = new ControlBinding(PageGroup610, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup610Control3 = new ControlBinding(PageGroup610, ControlNames.Control3);
            /// <summary>
            /// Slot 701 gains Control2 to Control5 and 702 gains Control2 to Control4. So 701 ends
            /// with nine bindings and 702 with eight, though both opened with the same five.
            /// </summary>
            internal static readonly ControlBinding PageGroup701Control2 = new ControlBinding(PageGroup701, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup701Control3 = new ControlBinding(PageGroup701, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup701Control4 = new ControlBinding(PageGroup701, ControlNames.Control4);
            internal static readonly ControlBinding PageGroup701Control5 = new ControlBinding(PageGroup701, ControlNames.Control5);
            internal static readonly ControlBinding PageGroup702Control2 = new ControlBinding(PageGroup702, ControlNames.Control2);
            internal static readonly ControlBinding PageGroup702Control3 = new ControlBinding(PageGroup702, ControlNames.Control3);
            internal static readonly ControlBinding PageGroup702Control4 = new ControlBinding(PageGroup702, ControlNames.Control4);
            /// <summary>
            /// Slot 703 goes from six to eight bindings with Control4 and Control5.
            /// </summary>
            internal static readonly ControlBinding PageGroup703Control4 = new ControlBinding(PageGroup703, ControlNames.Control4);
            internal static readonly ControlBinding PageGroup703Control5 = new ControlBinding(PageGroup703, ControlNames.Control5);
            /// <summary>
            /// Last field in the table: slot 704 gains Control2 and ends with Control1, Control2
            /// and Button1. Any binding appended after this line is still initialized after every
            /// slot above it.
            /// </summary>
            internal static readonly ControlBinding PageGroup704Control2 = new ControlBinding(PageGroup704, ControlNames.Control2);
        }
    }
}
