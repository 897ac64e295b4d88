/*
 * Each test resets PlayerPrefs, builds a fresh Scene, sends it text commands with Do and checks
 * the screen text it returns. The helpers cube and text pull single fields out of that screen with
 * regular expressions. dealt checks how many of each value a cube string holds. The log writer
 * catches console output, so analytics lines and other prints can be checked too. PlayerPrefs keys
 * such as FirstTime, a level's saved cube, HighScore, indiceDefi and Coins are set before or
 * between commands to choose the state under test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
// The stand-in keeps its state in statics: one test at a time, each from a new scene, played as the example plays it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
public class GameTests {
	/// <summary>
	/// Expected cube strings: 27 digits in the order the screen's Cube field prints them;
	/// solvedNineColors holds three of each digit 1 to 9 in order.
	/// </summary>
	const string solvedNineColors = "111222333444555666777888999";
	const string solvedSudoku = "327984651468135792519276843";
	StringWriter log = new StringWriter();
	public GameTests(){
		// xUnit builds a new GameTests for each test, so each test gets its own empty log, and
		// everything the game and the stubs print (analytics events, Retry !) lands in it.
		Console.SetOut(log);
	}
	static Scene firstStart(){
		// DeleteAll leaves no FirstTime key, so this Scene starts as on a first launch.
		PlayerPrefs.DeleteAll();
		return new Scene();
	}
	// A returning player, at the menu, with a saved game where one is given.
	static Scene atMenu(string level = null, string cube = null){
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("FirstTime", 1);
		if (level != null) {
			// The saved game goes under the level number as text, holding the cube string, and
			// goToGameReprendre with that level resumes it.
			PlayerPrefs.SetString(level, cube);
		}
		return new Scene();
	}
	/// <summary>
	/// Sends the commands in order and returns only the last screen, or null when none are given.
	/// </summary>
	static string play(Scene scene, params string[] commands){
		string screen = null;
		foreach (string command in commands) {
			screen = scene.Do(command);
		}
		return screen;
	}
	static string cube(string screen){
		// The greedy \S+ backtracks to the last comma of the token after Cube:, so the digits come
		// without it; with no match Value is an empty string, which makes dealt false.
		return Regex.Match(screen, "Cube: (\\S+),").Groups[1].Value;
	}
	static string text(string screen, string name){
		// The name goes into the pattern as it stands, and . stops at a line end, so the value is
		// the rest of the first line that holds the name, a colon and a space.
		return Regex.Match(screen, name + ": (.*)").Groups[1].Value;
	}
	static bool dealt(string values, int colors){
		// 27 / colors is the count each value must have: 9 for three colours, 3 for nine; every
		// value from 1 to colors must match it exactly.
		return Enumerable.Range(1, colors).All(value => values.Count(c => c == '0' + value) == 27 / colors);
	}
	[Fact]
	public void aFirstStartOpensTheTutorialAndASecondTheMenu(){
		string screen = firstStart().Show();
		Assert.Equal("Tap", text(screen, "Text Description"));
		Assert.Equal("3 Colors", text(screen, "Text Discover Current Level"));
		// Nothing clears PlayerPrefs between the two Scenes, so the second reads what the first
		// left, plus this level 0 score.
		PlayerPrefs.SetInt("0HighScore", 7);
		screen = new Scene().Show();
		Assert.Contains("Best score : 7 strokes", screen);
		Assert.Contains("Panels: Panel Menu Buttons", screen);
	}
	[Fact]
	public void aNewGameDealsTheLevelsColors(){
		Scene scene = atMenu();
		string screen = scene.Do("press goToGameInitialisation 0");
		Assert.True(dealt(cube(screen), 3), screen);
		screen = scene.Do("press goToGameInitialisation 1");
		Assert.True(dealt(cube(screen), 9), screen);
		Assert.DoesNotContain("Little cube", screen);
		screen = scene.Do("press goToGameInitialisation 2");
		Assert.True(dealt(cube(screen), 9), screen);
		Assert.Contains("Little cube: ", screen);
		Assert.Equal("0", text(screen, "Text Strokes"));
	}
	[Fact]
	public void aTapPushesTheLineOfThatFace(){
		string screen = play(atMenu("1", solvedSudoku), "press goToGameReprendre 1", "tap y00+");
		// Worked: solvedSudoku starts 327 984 651; positions 0, 3 and 6 go from 3, 9, 6 to 9, 6,
		// 3, each taking the next one's digit, and the other 24 digits stay.
		Assert.Equal("927684351468135792519276843", cube(screen));
		Assert.Equal("1", text(screen, "Text Strokes"));
	}
	[Fact]
	public void aSwipeTurnsTheViewToTheFacesBehind(){
		Scene scene = atMenu("1", solvedSudoku);
		string screen = play(scene, "press goToGameReprendre 1", "tap z22+");
		Assert.EndsWith("843", cube(screen));
		// The first tap left the ending 843 as it was; after the two swipes the same tap turns it
		// into 438.
		screen = play(scene, "swipe 300 900 700 900", "swipe 300 900 700 900", "tap z22+");
		Assert.EndsWith("438", cube(screen));
	}
	[Fact]
	public void twoFingersOpenTheCubeWhileHeld(){
		Scene scene = atMenu();
		scene.Do("press goToGameInitialisation 1");
		// One pinch command returns both states: the part before Lifted: is read while the fingers
		// are down (5.0 apart), the part after once they are lifted (1.0 apart).
		string[] screens = scene.Do("pinch").Split("Lifted:");
		Assert.Contains(", 5.0 apart", screens[0]);
		Assert.Contains(", 1.0 apart", screens[1]);
	}
	[Fact]
	public void undoTakesBackTheLastFiveStrokes(){
		Scene scene = atMenu("1", solvedSudoku);
		string first = play(scene, "press goToGameReprendre 1", "tap y00+");
		play(scene, "tap x10-");
		// Two strokes and one undo: the cube matches the one after the first stroke, and the count
		// falls from 2 to 1.
		string screen = scene.Do("press revenirEnArriere");
		Assert.Equal(cube(first), cube(screen));
		Assert.Equal("1", text(screen, "Text Strokes"));
		screen = play(scene, "tap x10-", "tap y00+", "tap z00-", "tap y10+", "tap x00-");
		Assert.Equal("6", text(screen, "Text Strokes"));
		// Six undos after six strokes leave 1, so only five are taken back.
		screen = play(scene, Enumerable.Repeat("press revenirEnArriere", 6).ToArray());
		Assert.Equal("1", text(screen, "Text Strokes"));
	}
	[Fact]
	public void solvingALevelScoresIt(){
		Scene scene = atMenu("1", "311122233444555666777888999");
		// The saved cube is solved by the same shift: positions 0, 3 and 6 hold 3, 1, 2 and become
		// 1, 2, 3, which gives solvedNineColors.
		string screen = play(scene, "press goToGameReprendre 1", "tap y00+");
		Assert.Equal("First Score !", text(screen, "Text Felicitation"));
		Assert.Equal(1, PlayerPrefs.GetInt("1HighScore"));
		Assert.Equal("30", text(screen, "Text Neurones"));
		// With no 1HighScore key beforehand, the first score is stored as 1 yet logged with
		// isNewHighScore=False.
		Assert.Contains("Analytics event levelSolved: level=1, highScore=1, isNewHighScore=False", log.ToString());
		screen = scene.Do("press goToMenuFinish");
		// The count shown right after goToMenuFinish is below 30 and is back at 30 after a
		// three-second wait.
		Assert.True(int.Parse(text(screen, "Text Neurones")) < 30, screen);
		Assert.Equal("30", text(scene.Do("wait 3"), "Text Neurones"));
		Assert.True(dealt(cube(screen), 9), screen);
		Assert.Equal("0", text(screen, "Text Strokes"));
	}
	[Fact]
	public void aBetterScoreIsANewHighScore(){
		Scene scene = atMenu("1", "311122233444555666777888999");
		// A stored 2 beaten with 1 stroke is replaced; a stored 0 is kept, and its message differs
		// from both First Score and New High Score.
		PlayerPrefs.SetInt("1HighScore", 2);
		Assert.Equal("New High Score !", text(play(scene, "press goToGameReprendre 1", "tap y00+"), "Text Felicitation"));
		Assert.Equal(1, PlayerPrefs.GetInt("1HighScore"));
		scene = atMenu("1", "311122233444555666777888999");
		PlayerPrefs.SetInt("1HighScore", 0);
		Assert.Equal("Congratulation !", text(play(scene, "press goToGameReprendre 1", "tap y00+"), "Text Felicitation"));
		Assert.Equal(0, PlayerPrefs.GetInt("1HighScore"));
	}
	[Fact]
	public void theMenuKeepsEachLevelsGameAndChoosesTheLevel(){
		Scene scene = atMenu();
		string played = play(scene, "press goToGameInitialisation 1", "tap y00+", "tap y10+");
		// The level 1 game and its two strokes survive a detour through a new level 0 game.
		string screen = play(scene, "press goToMenu", "press goToGameInitialisation 0", "press goToMenu", "press goToGameReprendre 1");
		Assert.Equal(cube(played), cube(screen));
		Assert.Equal("2", text(screen, "Text Strokes"));
		screen = play(scene, "press goToMenu", "press menuChoiceLevel true", "press menuChoiceLevel true", "press goToGameInitialisation -3");
		Assert.Contains("Little cube: ", screen);
	}
	[Fact]
	public void theDailyChallengeIsSolvedInItsStrokes(){
		Scene scene = atMenu();
		// indiceDefi chooses the challenge that goToGameReprendre 3 loads; this one opens on Easy,
		// with 1 stroke allowed and 8 or 9 seconds shown.
		PlayerPrefs.SetInt("indiceDefi", 3);
		string screen = scene.Do("press goToGameReprendre 3");
		Assert.Equal("Easy", text(screen, "Text Level Difficulty"));
		Assert.Equal("1", text(screen, "Text Strokes"));
		Assert.Matches("^[89] s$", text(screen, "Text Time Left"));
		// Solving spends the one stroke, so the logged nombreDeCoup is 0.
		screen = play(scene, "key right", "key right", "tap z22+");
		Assert.Equal(solvedSudoku, cube(screen));
		Assert.Equal("100", text(screen, "Text Neurones"));
		Assert.Contains("Analytics event defiSolved: indiceDefi=3, nombreDeCoup=0", log.ToString());
		Assert.Equal("Level 5", text(scene.Do("press goToMenu"), "Text Current Level"));
	}
	[Fact]
	public void theChallengeFailsWhenTheTimeIsOut(){
		Scene scene = atMenu();
		scene.Do("press goToGameReprendre 3");
		// Eleven seconds outlasts the 8 or 9 seconds left. playDefi keeps the fail panel while
		// Coins is unset and restarts the timer once Coins is 1.
		string screen = scene.Do("wait 11");
		Assert.Contains("Panel Fail Defi", screen);
		Assert.Equal("Time out", text(screen, "Text Time Left"));
		Assert.Contains("Panel Fail Defi", scene.Do("press playDefi"));
		PlayerPrefs.SetInt("Coins", 1);
		screen = scene.Do("press playDefi");
		Assert.DoesNotContain("Panel Fail Defi", screen);
		Assert.Matches("^[89] s$", text(screen, "Text Time Left"));
		screen = play(scene, "wait 11", "press endAds 0");
		Assert.Contains("Panels: Panel Menu Buttons", screen);
	}
	[Fact]
	public void theTutorialTeachesTheMovesThenGoesToTheMenu(){
		Scene scene = firstStart();
		string screen = play(scene, "tap y00+", "tap x10-", "tap y10+", "tap x00-", "key right", "key right", "tap z20+");
		Assert.Equal("Each cube move on a line", text(screen, "Text Discover Level"));
		string first = play(scene, "press discoverGoTo9Colors", "tap y20+", "wait 1");
		scene.Do("tap y20+");
		// Back twice at once: the second one waits, as a tap does, for the first one's cube to come round.
		Engine.Call(scene.main, "revenirEnArriere");
		Engine.Call(scene.main, "revenirEnArriere");
		Assert.Equal(cube(first), cube(scene.Do("wait 1")));
		screen = play(scene, "key left", "key left");
		Assert.Equal("Each layer have to be the same colors / You have one stroke", text(screen, "Text Description"));
		string wrong = scene.Do("tap y00+");
		// A tap that isn't the expected move leaves the cube as it was.
		Assert.Equal(cube(screen), cube(wrong));
		Assert.Equal("Excellent !", text(scene.Do("tap x00-"), "Text Discover Level"));
		screen = play(scene, "press discoverGoTo9Colors", "tap z11-", "tap x12-", "tap y22+");
		Assert.Equal("Perfect !", text(screen, "Text Discover Level"));
		screen = scene.Do("press discoverGoTo9Colors");
		Assert.Contains("Panels: Panel Menu Buttons", screen);
		// currentPanelSelected is round((625 - x) / 312.5), so 1 means the menu content sits at x
		// = 312.5.
		Assert.Equal(1, GameObject.Find("Panel Menu").GetComponent<ScrollRectSnap>().currentPanelSelected);
	}
	[Fact]
	public void theSudokuIntroductionShowsASolvedCube(){
		Scene scene = atMenu();
		// Level -2 opens an introduction whose first tap leaves solvedSudoku; initialisationPartie
		// then deals a nine-colour game and hides the description.
		string screen = play(scene, "press goToGameReprendre -2", "tap y00+");
		Assert.Equal("No cube have to be the same number on the same face", text(screen, "Text Description"));
		Assert.Equal(solvedSudoku, cube(screen));
		screen = scene.Do("press initialisationPartie");
		Assert.DoesNotContain("Text Description", screen);
		Assert.True(dealt(cube(screen), 9), screen);
		Assert.Contains("Little cube: ", screen);
	}
	[Fact]
	public void theLittleCubeNamesTheFacesAndTurnsTheViewBack(){
		Scene scene = atMenu();
		string before = scene.Do("press goToGameInitialisation 2");
		string screen = scene.Do("key right");
		Assert.NotEqual(text(before, "Little cube"), text(screen, "Little cube"));
		// Tapping the object named Little Cube puts the letters back to A B E and the view
		// rotation to zero.
		screen = scene.Do("tap Little Cube");
		Assert.Equal("A B E", text(screen, "Little cube"));
		Assert.Equal("(0.0, 0.0, 0.0)", text(screen, "View"));
	}
	[Fact]
	public void anUpwardSwipeGivesTheLittleCubeTheLettersOfTheKey(){
		string key = text(play(atMenu(), "press goToGameInitialisation 2", "key up"), "Little cube");
		// Screen y grows upward in the camera stub, so 700 to 1100 is an upward swipe. At x 800 it
		// matches key up; at x 200, an upward swipe and then a downward one cancel out.
		string swipe = text(play(atMenu(), "press goToGameInitialisation 2", "swipe 800 700 800 1100"), "Little cube");
		Assert.Equal(key, swipe);
		string screen = play(atMenu(), "press goToGameInitialisation 2", "swipe 200 700 200 1100", "swipe 200 1100 200 700");
		Assert.Equal("A B E", text(screen, "Little cube"));
	}
	[Fact]
	public void creatingAChallengePrintsItsLine(){
		Scene scene = atMenu("1", "123456789123456789123456789");
		string screen = scene.Do("press creerDefi 1");
		Assert.Equal(solvedNineColors, cube(screen));
		// Worked: tap y00+ shifts positions 0, 3 and 6 of solvedNineColors from 1, 2, 3 to 2, 3,
		// 1, which gives the 211322133 start of the printed line.
		play(scene, "tap y00+", "press creerDefi 1");
		Assert.Contains("211322133444555666777888999(1)(1)", log.ToString());
	}
	[Fact]
	public void theWinRulesOfTheThreeLevels(){
		// Each saved cube is one move from a win, and Panel Game (2) must appear only after that
		// move. The level 2 cube differs from solvedSudoku only at positions 0, 9 and 18 (4, 5, 3
		// instead of 3, 4, 5).
		string[,] games = {
			{"0", "231123123123123123123123123", "tap z00-"},
			{"1", "311122233444555666777888999", "tap y00+"},
			{"2", "427984651568135792319276843", "tap x00-"}};
		for (int i = 0; i < 3; i++) {
			Scene scene = atMenu(games[i, 0], games[i, 1]);
			Assert.DoesNotContain("Panel Game (2)", scene.Do("press goToGameReprendre " + games[i, 0]));
			Assert.Contains("Panel Game (2)", scene.Do(games[i, 2]));
		}
	}
	[Fact]
	public void pastTheChallengesStrokesASolveIsNoWinAndUndoGivesAStrokeBack(){
		Scene scene = atMenu();
		PlayerPrefs.SetInt("indiceDefi", 3);
		// The solved result shows that the three y22+ taps cancel out. Four strokes against the 1
		// allowed gives 1 - 4 = -3, in red, with no win panel.
		string screen = play(scene, "press goToGameReprendre 3", "key right", "key right", "tap y22+", "tap y22+", "tap y22+", "tap z22+");
		Assert.Equal(solvedSudoku, cube(screen));
		Assert.Equal("-3", text(screen, "Text Strokes"));
		Assert.Equal(Color.red, scene.main.txtNombreDeCoup.color);
		Assert.Contains("Retry !", log.ToString());
		Assert.DoesNotContain("Panel Game (2)", screen);
		// Three undos bring the count back to 0, and the stroke text turns white again.
		screen = play(scene, "press revenirEnArriere", "press revenirEnArriere", "press revenirEnArriere");
		Assert.Equal("0", text(screen, "Text Strokes"));
		Assert.Equal(Color.white, scene.main.txtNombreDeCoup.color);
	}
	[Fact]
	public void theChallengeResumesFromTheMenu(){
		Scene scene = atMenu();
		PlayerPrefs.SetInt("indiceDefi", 3);
		string played = play(scene, "press goToGameReprendre 3", "tap y00+");
		string screen = play(scene, "press goToMenu", "press goToGameReprendre 3");
		Assert.Equal(cube(played), cube(screen));
		Assert.Equal("0", text(screen, "Text Strokes"));
		// The timer kept running while in the menu: 8 or 9 seconds at the start now shows 6 or 7,
		// and the one stroke spent takes the count from 1 to 0.
		Assert.Matches("^[67] s$", text(screen, "Text Time Left"));
	}
	[Fact]
	public void aNewGameAfterTheChallengeIsOutsideIt(){
		Scene scene = firstStart();
		string challenge = play(scene, "press goToMenu", "press goToGameReprendre 3");
		string screen = play(scene, "press goToMenu", "press goToGameInitialisation 0");
		Assert.True(dealt(cube(screen), 3), screen);
		Assert.NotEqual(cube(challenge), cube(screen));
		Assert.Equal("0", text(screen, "Text Strokes"));
		// Outside the challenge, strokes count up from 0 again.
		Assert.Equal("1", text(scene.Do("tap y00+"), "Text Strokes"));
	}
}
