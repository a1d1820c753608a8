/*
 * Checks two board rules on a fresh scene: that runs of five or more matching cells are marked for
 * deletion, and that a path steps around placed pieces but may pass through cells only prepared
 * for spawn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : SceneTest
{
	[Theory]
	[InlineData(4, 0, 0, 1, 5, 5)]
	[InlineData(0, 4, 1, 0, 5, 5)]
	[InlineData(0, 0, 1, 1, 5, 5)]
	[InlineData(8, 0, -1, 1, 5, 5)]
	[InlineData(6, 2, -1, 1, 6, 6)]
	[InlineData(3, 3, 1, 0, 4, 0)]
	public void CheckWhatToDelete_MarksRunsOfFiveOrMore(int r, int c, int dr, int dc, int length, int marked){
		// For example, (8, 0, -1, 1, 5) fills (8,0) through (4,4), which is an anti-diagonal run.
		for (int i = 0; i < length; i++)
			Cell(r + i * dr, c + i * dc).type = CellType.unit_3;
		s.spawner.CheckWhatToDelete();
		Assert.Equal(marked, s.spawner.toDelete.Cast<int>().Sum());
	}

	[Fact]
	public void FindPath_GoesAroundPiecesAndThroughPreviewsAlongAShortestPath(){
		Cell(0, 1).type = CellType.unit_1;
		Cell(1, 1).PrepareForSpawn(CellType.unit_2);
		var path = PathFinder.Instance.FindPath(new Vector3(0, 0, 0), new Vector3(2, 0, 0));
		// Only cells given a type block the path; PrepareForSpawn alone does not.
		Assert.Equal(new[] { (0f, -1f), (1f, -1f), (2f, -1f), (2f, 0f) }, path.Select(p => (p.x, p.y)));
	}
}
