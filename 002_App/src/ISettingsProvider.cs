public interface ISettingsProvider
{
	IScaleConverter GetScaleConverter();
}
