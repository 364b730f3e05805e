public static class CodeDatas
{
	// Scene name of a stage: stage 12 is "stage0012".
	public static string stageName = "stage{0:0000}";
}
