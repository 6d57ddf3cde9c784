/// <summary>
/// Point data that also yields its measurement item, typed as GMeasData.
/// </summary>
public interface IMeasurementSource : IPointData {
    Zalsatra.Core.BaseTypes.GMeasData GetTypedItem();
}
