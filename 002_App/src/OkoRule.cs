/// <summary>
/// Validation rule identifiers.
/// </summary>
public enum OkoRule
{
	OKO_2_5_1_1_b,
	OKO_2_5_1_1_c,
	OKO_4_3_2_2_2,
	OKO_4_3_2_3_3,
	OKO_4_3_2_3_4,
	OKO_4_3_2_3_5,
	OKO_4_3_5_1_2_a,
	OKO_4_3_5_1_2_b,
	OKO_4_3_5_1_2_c,
	CatR_Par75_4
}
