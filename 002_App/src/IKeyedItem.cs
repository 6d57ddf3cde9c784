using System;
using Zalsatra.Core.BaseTypes;

/// <summary>
/// The typed CompareTo sits next to the untyped one from IComparable.
/// </summary>
public interface IKeyedItem : IComparable {
    GNumPrefix GetNumPrefix();
    /// <summary>
    /// The number prefix under the name other callers read it (GPntId has it as GetPrefix).
    /// </summary>
    GNumPrefix GetPrefix() => GetNumPrefix();
    /// <summary>
    /// The key's other numeric part next to its number, as the expression variables read it (FormulaEvaluator
    /// AddKeyVariables): the number prefix.
    /// </summary>
    GNumPrefix GetSubstrate() => GetNumPrefix();
    GNum GetNumber();
    GCadastreNo GetCadastreNo();
    bool IsNumberAssigned();
    bool HasSuffix();
    string GetText();
    GPntId GetPointId();
    /// <summary>
    /// CompareTo2 and CompareNumbers are further comparisons declared next to CompareTo.
    /// </summary>
    int CompareTo2(IKeyedItem other);
    int CompareTo(IKeyedItem other);
    int CompareNumbers(IKeyedItem other);
    /// <summary>
    /// Matching is done by point id, with match options.
    /// </summary>
    bool Matches(IKeyedItem other, GPntId.IdComparer options);
    bool IsSpecial();
    int GetRank();
    GPntId.IdStatus GetStatus();
    GZoneNumber GetZpmzNo();
}
