using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the start's scene with no saved data and a fixed seed, and keeps what it prints.
/// </summary>
public class SceneTest
{
	protected Scene s;
	protected StringWriter printed = new StringWriter();

	public SceneTest(){
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(7);
		Console.SetOut(printed);
		s = Scene.Build().Start();
	}

	protected GridCell Cell(int r, int c) => s.spawner.grid[r][c];

	protected string[] Rows() => s.Board().Split('\n');

	protected (int r, int c)[] Find(Func<char, bool> shown){
		string[] rows = Rows();
		return (from r in Enumerable.Range(0, 9) from c in Enumerable.Range(0, 9) where shown(rows[r][c]) select (r, c)).ToArray();
	}

	/// <summary>A piece placed as the spawner places one.</summary>
	protected void Place(int r, int c, CellType type){
		Cell(r, c).PrepareForSpawn(type);
		Cell(r, c).Spawn();
	}
}
