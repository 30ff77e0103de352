/// <summary>
/// Pairs a Palace array with a float percent weight.
/// </summary>
[System.Serializable]
public struct PuzzlePercentage {
	public Palace[] puzzle;
	public float percent;
	
	public PuzzlePercentage(Palace[] puzzle, float percent) {
		this.puzzle = puzzle;
		this.percent = percent;
	}
}
