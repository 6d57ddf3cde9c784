public interface IScaleConverter
{
	/// <summary>
	/// Rounds value l using parameter m.
	/// </summary>
	double Round(double l, int m);
}
