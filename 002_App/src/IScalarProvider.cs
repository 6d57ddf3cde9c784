public interface IScalarProvider
{
	bool IsReady();

	double GetValue();
}
