/*
 * Builds the application's routed UI commands once, as static fields initialized in textual order
 * when the class is first used, and also keeps a lazily built array of KeyedBinding objects
 * indexed by position. Every command is a KeyedBinding stored as a RoutedUICommand and is made in
 * one of three ways: a PropertyIds key with a StringLookup string, a key with string.Empty, or a
 * view type with a key and null. GetCommandCache is separate from the named fields and fills its
 * own array on its first call.
 */
namespace Views{
/// <summary>
/// Stays null until GetCommandCache first runs, then holds CommandLimits.CommandCount entries for
/// the rest of the process.
/// </summary>
public sealed class ViewCommands{private static KeyedBinding[] commandCache;
/// <summary>
/// RoutedCommand01 and RoutedCommand02 pass the same lih argument, so they differ only in their
/// PropertyIds key.
/// </summary>
public static System.Windows.Input.RoutedUICommand RoutedCommand01=new KeyedBinding(PropertyIds.uwl(),StringLookup.lih(-1417961325));

public static System.Windows.Input.RoutedUICommand RoutedCommand02=new KeyedBinding(PropertyIds.uwi(),StringLookup.lih(-1417961325));

/// <summary>
/// Passing string.Empty instead of a lookup, as 03–05 and 30–36 do, gives these commands an empty
/// second argument.
/// </summary>
public static System.Windows.Input.RoutedUICommand RoutedCommand03=new KeyedBinding(PropertyIds.uux(),string.Empty);

public static System.Windows.Input.RoutedUICommand RoutedCommand04=new KeyedBinding(PropertyIds.uve(),string.Empty);

public static System.Windows.Input.RoutedUICommand RoutedCommand05=new KeyedBinding(PropertyIds.uvd(),string.Empty);

/// <summary>
/// Commands 06–24 each pass their own ViewTypeA type first, then a PropertyIds key, with null as
/// the third argument.
/// </summary>
public static System.Windows.Input.RoutedUICommand RoutedCommand06=new KeyedBinding(typeof(ViewTypeA01),PropertyIds.uvc(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand07=new KeyedBinding(typeof(ViewTypeA02),PropertyIds.uur(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand08=new KeyedBinding(typeof(ViewTypeA03),PropertyIds.uti(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand09=new KeyedBinding(typeof(ViewTypeA04),PropertyIds.utj(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand10=new KeyedBinding(typeof(ViewTypeA05),PropertyIds.utd(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand11=new KeyedBinding(typeof(ViewTypeA06),PropertyIds.utc(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand12=new KeyedBinding(typeof(ViewTypeA07),PropertyIds.utf(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand13=new KeyedBinding(typeof(ViewTypeA08),PropertyIds.utg(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand14=new KeyedBinding(typeof(ViewTypeA09),PropertyIds.utb(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand15=new KeyedBinding(typeof(ViewTypeA10),PropertyIds.uth(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand16=new KeyedBinding(typeof(ViewTypeA11),PropertyIds.ute(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand17=new KeyedBinding(typeof(ViewTypeA12),PropertyIds.uvm(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand18=new KeyedBinding(typeof(ViewTypeA13),PropertyIds.uvl(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand19=new KeyedBinding(typeof(ViewTypeA14),PropertyIds.uvi(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand20=new KeyedBinding(typeof(ViewTypeA15),PropertyIds.uvn(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand21=new KeyedBinding(typeof(ViewTypeA16),PropertyIds.uvj(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand22=new KeyedBinding(typeof(ViewTypeA17),PropertyIds.uvh(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand23=new KeyedBinding(typeof(ViewTypeA18),PropertyIds.uvk(),null);

public static System.Windows.Input.RoutedUICommand RoutedCommand24=new KeyedBinding(typeof(ViewTypeA19),PropertyIds.uvg(),null);

/// <summary>
/// 25 and 26 also share one lih argument, while 27, 28 and 29 each use a different one.
/// </summary>
public static System.Windows.Input.RoutedUICommand RoutedCommand25=new KeyedBinding(PropertyIds.uwm(),StringLookup.lih(-1417961282));

public static System.Windows.Input.RoutedUICommand RoutedCommand26=new KeyedBinding(PropertyIds.uwn(),StringLookup.lih(-1417961282));

public static System.Windows.Input.RoutedUICommand RoutedCommand27=new KeyedBinding(PropertyIds.uwh(),StringLookup.lih(-1417961300));

public static System.Windows.Input.RoutedUICommand RoutedCommand28=new KeyedBinding(PropertyIds.uwj(),StringLookup.lih(-1417961255));

public static System.Windows.Input.RoutedUICommand RoutedCommand29=new KeyedBinding(PropertyIds.uwk(),StringLookup.lih(-1417961276));

public static System.Windows.Input.RoutedUICommand RoutedCommand30=new KeyedBinding(PropertyIds.uuu(),string.Empty);

public static System.Windows.Input.RoutedUICommand RoutedCommand31=new KeyedBinding(PropertyIds.uut(),string.Empty);

public static System.Windows.Input.RoutedUICommand RoutedCommand32=new KeyedBinding(PropertyIds.uuw(),string.Empty);

public static System.Windows.Input.RoutedUICommand RoutedCommand33=new KeyedBinding(PropertyIds.uuv(),string.Empty);

public static System.Windows.Input.RoutedUICommand RoutedCommand34=new KeyedBinding(PropertyIds.uvp(),string.Empty);

public static System.Windows.Input.RoutedUICommand RoutedCommand35=new KeyedBinding(PropertyIds.uvo(),string.Empty);

public static System.Windows.Input.RoutedUICommand RoutedCommand36=new KeyedBinding(PropertyIds.uvq(),string.Empty);

/// <summary>
/// This is the only command that passes null for both the key and the third argument, so it is
/// identified by its view type alone.
/// </summary>
public static System.Windows.Input.RoutedUICommand RoutedCommand37=new KeyedBinding(typeof(ViewTypeA20),null,null);

/// <summary>
/// The array is built only while the field is null, so later calls skip this block. For example, if
/// CommandCount is 3, entries 0, 1 and 2 are made with KeyedBinding(0), (1) and (2). If
/// CommandCount is 0, the result is an empty array, which is not null, so it is not rebuilt.
/// </summary>
public static KeyedBinding[] GetCommandCache(){if(commandCache==null){commandCache=new KeyedBinding[CommandLimits.CommandCount];
for(int l=0;l<CommandLimits.CommandCount;
l++){commandCache[l]=new KeyedBinding(l);
}
}
// Returns the shared array itself, so any change a caller makes to an entry is seen by every later
// caller.
return commandCache;
}
}
}
