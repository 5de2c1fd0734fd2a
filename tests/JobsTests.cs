using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The tests share the engine's static scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game through the host's commands, on the example's own scene.
public class JobsTests {
	static void Run(params string[] lines) {
		foreach (string line in lines) Host.Run(line);
	}

	static GameObject CueBall { get { return GameObject.Find("cue_ball(Clone)"); } }
	static Transform Cam { get { return Host.controller.transform; } }
	static GameObject Cue { get { return Host.controller.danda; } }

	static int Shots { get { return (int)typeof(Controller).GetField("nos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Host.controller); } }

	static bool Shown(string start) { return GUI.drawn.Any(d => d.StartsWith(start)); }

	static void Near(Vector3 expected, Vector3 actual) {
		Assert.Equal(expected.x, actual.x, 2);
		Assert.Equal(expected.y, actual.y, 2);
		Assert.Equal(expected.z, actual.z, 2);
	}

	[Fact]
	public void ArcadeStartRacksFifteenFrozenBallsAndWaitsForThePlacement() {
		Engine.log.Clear();
		Run("play 0 1");
		Assert.Equal(15, GameObject.Find("all_balls(Clone)").transform.childCount);
		for (int i = 1; i <= 15; i++)
			Assert.Equal(RigidbodyConstraints.FreezeAll, GameObject.Find("ball_" + i).rigidbody.constraints);
		Assert.Equal(7, Shots);
		Near(new Vector3(15, 270, 0), Cam.eulerAngles);
		Near(CueBall.transform.position + new Vector3(25, 10, 0), Cam.position);
		Assert.False(Cue.activeSelf);
		Assert.True(Shown("label \"Place The CueBall...\""));
		Assert.Contains("AdsManager.HideBanner", Engine.log);
	}
}
