/// <summary>
/// Maps a module's kind to numeric codes, where point codes are odd and angle codes even. Kinds 1
/// to 9 get adjacent pairs, such as point 33 and angle 32 for kind 1, or 49 and 48 for kind 9. The
/// static methods take a module directly. The instance GetPointCode uses the module given to the
/// constructor and also covers kinds 16 to 19. Any other kind is logged and yields 0.
/// </summary>
public sealed class PointCodeProvider : RecordEntry
{
    public PointCodeProvider(ModuleInfo module) : base(module)
    {
    }

    public static ushort GetPointCode(ModuleInfo module)
    {
        if (module.GetModuleKind() == 0)
        {
            return 30;
        }
        if ((int)module.GetModuleKind() > 0 && (int)module.GetModuleKind() < 10)
        {
            return (ushort)(32 + 2 * ((int)module.GetModuleKind() - 1) + 1);
        }
        Logger.Log(CacheDecoder.LookupString(1405764973));
        return 0;
    }

    public ushort GetPointCode()
    {
        if (GetModule().GetModuleKind() == 0)
        {
            return 30;
        }
        if ((int)GetModule().GetModuleKind() > 0 && (int)GetModule().GetModuleKind() < 10)
        {
            return (ushort)(32 + 2 * ((int)GetModule().GetModuleKind() - 1) + 1);
        }
        // Kind 16 gives 60 + 30 + 1 = 91 and kind 19 gives 97; kinds 10 to 15 fall through to the
        // log and return 0.
        if ((int)GetModule().GetModuleKind() >= 16 && (int)GetModule().GetModuleKind() < 20)
        {
            return (ushort)(60 + 2 * ((int)GetModule().GetModuleKind() - 1) + 1);
        }
        Logger.Log(CacheDecoder.LookupString(1405764962));
        return 0;
    }

    public static ushort GetAngleCode(ModuleInfo module)
    {
        if (module.GetModuleKind() == 0)
        {
            return 24;
        }
        if ((int)module.GetModuleKind() > 0 && (int)module.GetModuleKind() < 10)
        {
            return (ushort)(32 + 2 * ((int)module.GetModuleKind() - 1));
        }
        Logger.Log(CacheDecoder.LookupString(1405764949));
        return 0;
    }
}
