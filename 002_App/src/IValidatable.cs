public partial interface IValidatable {
    /// <summary>
    /// One query reporting whether the implementing object is valid.
    /// </summary>
    bool IsValid();
}
