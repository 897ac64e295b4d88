using UnityEngine;
using Xunit;
// The stand-in keeps its state in statics: one test at a time, each from a new scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
public class GameTests {
	static Scene FirstStart(){
		PlayerPrefs.DeleteAll();
		return new Scene();
	}
	[Fact]
	public void aFirstStartOpensTheTutorial(){
		string screen = FirstStart().Show();
		Assert.Contains("Text Description: Tap", screen);
		Assert.Contains("Text Discover Current Level: 3 Colors", screen);
	}
}
