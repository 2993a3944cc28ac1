/// <summary>
/// Names int and float constants in two ranges, each numbered upward from its Base (int_1 is
/// intBase + 1) and closed by its End member.
/// </summary>
public enum NCE {
	intBase = 23242655,
	int_1, int0, int1, int2, int3, int4, int5, int6, int7, int8, int9, int10,
	intEnd,

	floatBase = 59372563,
	float0_001, float0_01, float0_1, float0_3, float0_5, float_1,
	float0, float1, float2, float3, float4, float5, float6, float7, float8, float9, float10, float100, float1000,
	float1_05, float1_1, float1_15, float1_2, float1_5,
	floatEnd
}
