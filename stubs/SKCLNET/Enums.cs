// Stand-in for the licence-file library's option enums (SKLFTYPES, SKLFOPENFLAGS); they stand in the global namespace, as BrivaRex.License names them without a using.

/// <summary>
/// Where the licence is kept. The stand-in keeps a licence of this type in a file (see SKCLNET.LFile.StoreFolder).
/// </summary>
public enum SKLFTYPES
{
    SoftKeyLFTYPES_Registry = 1,
}

/// <summary>
/// Options for opening the licence. Stored only; the stand-in has no drive check to skip.
/// </summary>
public enum SKLFOPENFLAGS
{
    LFOPEN_NO_SQLDRIVE_CHECK = 1,
}
